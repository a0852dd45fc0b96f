/*
 * Animates a stack of graphics forming the play button. On enable it restores each graphic's local
 * transform to values captured the first time. Initialize drops the button in from above.
 * UpdateAnimation waits until the Game is running, slides a wall piece down, then collapses the
 * graphics into a column one after another. Finally it deactivates the object and invokes
 * OnButtonAnimationDownAction. UpdateAnimation is a public coroutine not started here, so another
 * component must run it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayButton : MonoBehaviour
{
    [SerializeField] private GameObject[] GraphicsTable;
    [SerializeField] private GameObject[] OriginalGraphicsTable;
    [SerializeField] private GameObject Shadow;
    [SerializeField] private TweenAnimationTranslation WallPieceGraphic;
    [SerializeField] private Game Game;

    /// <summary>
    /// Captured only on the first OnEnable, so each later enable restores the original layout and
    /// undoes the collapse.
    /// </summary>
    private List<Vector3> StartPositionTable;
    private List<Vector3> StartScaleTable;
    private List<Quaternion> StartRotationTable;

    [SerializeField] private float AnimationTime = 0.25f;
    public UnityEvent OnButtonAnimationDownAction = new UnityEvent();

    public void OnEnable()
    {
        if (StartPositionTable == null)
        {
            StartPositionTable = new List<Vector3>();
            StartScaleTable = new List<Vector3>();
            StartRotationTable = new List<Quaternion>();
            for (int graphicIndex = 0; graphicIndex < this.GraphicsTable.Length; graphicIndex++)
            {
                Transform transform = GraphicsTable[graphicIndex].GetComponent<Transform>();

                StartPositionTable.Add(transform.localPosition);
                StartScaleTable.Add(transform.localScale);
                StartRotationTable.Add(transform.localRotation);
            }          
        }

        // Restores every graphic to its captured position, scale and rotation, so a button shown
        // again starts from the uncollapsed layout.
        for (int graphicIndex = GraphicsTable.Length - 1; graphicIndex >= 0; graphicIndex--)
        {
            Transform transform = GraphicsTable[graphicIndex].GetComponent<Transform>();

            transform.localPosition = StartPositionTable[graphicIndex];
            transform.localScale = StartScaleTable[graphicIndex];
            transform.localRotation = StartRotationTable[graphicIndex];
        }

        // Refresh wall
        this.WallPieceGraphic.GetComponent<Transform>().localPosition = Vector3.zero;
    }

    public void Initialize()
    {
        gameObject.SetActive(true);
        // Starts 6 units above its rest position and eases down to it over 0.25 s.
        GetComponent<TweenAnimationTranslation>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.up * 6.0f, Vector3.zero, 0.25f, 0);
    }

    public IEnumerator UpdateAnimation()
    {
        // Polls each frame, so the animation begins on the first frame after the game starts
        // running.
        while (!this.Game.IsRunning())
        {
            yield return null;
        }

        // Disable shadow
        this.Shadow.SetActive(false);

        #region Wall piece animation
        WallPieceGraphic.StartAnimation(EasingFunctions.Type.In, Vector3.zero, Vector3.down * 10.0f, AnimationTime);
        #endregion

        yield return new WaitForSeconds(AnimationTime);

        #region Graphics animation
        // From last to first, each graphic moves to y = -0.16 * index (index 3 goes to -0.48)
        // while its rotation returns to identity and its scale to one; the next starts half an
        // AnimationTime later, so the moves overlap.
        for (int graphicIndex = GraphicsTable.Length - 1; graphicIndex >= 0; graphicIndex--)
        {
            GraphicsTable[graphicIndex].GetComponent<GameTweenAnimationTranslation>().StartAnimation(EasingFunctions.Type.InOut, GraphicsTable[graphicIndex].GetComponent<Transform>().localPosition, Vector3.down * graphicIndex * 0.16f, AnimationTime);
            GraphicsTable[graphicIndex].GetComponent<GameTweenAnimationRotation>().StartAnimation(EasingFunctions.Type.InOut, GraphicsTable[graphicIndex].GetComponent<Transform>().localRotation, Quaternion.identity, AnimationTime);
            GraphicsTable[graphicIndex].GetComponent<GameTweenAnimationScaling>().StartAnimation(EasingFunctions.Type.InOut, GraphicsTable[graphicIndex].GetComponent<Transform>().localScale, Vector3.one, AnimationTime);
            yield return new WaitForSeconds(AnimationTime * 0.5f);
        }
        #endregion

        // Together with the last half wait in the loop, this gives the final graphic a full
        // AnimationTime to finish before the object is deactivated.
        yield return new WaitForSeconds(AnimationTime * 0.5f);

        // Disable
        gameObject.SetActive(false);

        if (OnButtonAnimationDownAction != null)
        {
            OnButtonAnimationDownAction.Invoke();
        }
    }
}
