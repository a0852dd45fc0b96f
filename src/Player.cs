/*
 * Moves the player between lanes at x = -2, 0 and 2 in response to presses on the left or right
 * half of the screen, only while Game reports a non-zero time delta. A lane change starts the
 * first child translation tween at once. Update then starts the remaining children one after
 * another at a fixed interval, so they follow with a stagger. Restart centres every child and
 * stops its tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Filled in Start; Restart looks the children up again itself rather than using this table.
    /// </summary>
    private GameTweenAnimationTranslation[] ChildTweenTable;

    [SerializeField] private float MovementTime = 0.125f;
    [SerializeField] private float Modifier = 2;
    [SerializeField] private EasingFunctions.Type EasingType = EasingFunctions.Type.OutElastic;
    public enum InputType
    {
        Auto,
        Manual
    }
    [SerializeField] private InputType SelectedInput = InputType.Manual;

    /// <summary>
    /// Overwritten by Restart when UpdateInput begins, so play starts in the centre lane.
    /// </summary>
    private Vector3 CurrentPosition = new Vector3(-2f, -3, 0);
    /// <summary>
    /// Interval between starting successive children; 0 means no stagger sequence is running.
    /// </summary>
    private float WaitTime;
    private float WaitTimer;
    private int CurrentTweenIndex;

    #region MonoBehaviour
    public void Start()
    {
        ChildTweenTable = GetComponentsInChildren<GameTweenAnimationTranslation>();
    }

    public void OnEnable()
    {
        StartCoroutine("UpdateInput");
    }
    #endregion

    #region Interface
    public void Restart()
    {
        this.CurrentPosition = new Vector3(0, -3, 0);
        foreach (GameTweenAnimationTranslation childTween in GetComponentsInChildren<GameTweenAnimationTranslation>())
        {
            Transform transform = childTween.GetComponent<Transform>();
            childTween.StopAnimation();
            // Snaps x to the centre lane without animation, keeping y and z.
            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        }
    }
    #endregion

    #region MonoBehaviour
    public void Update()
    {
        // Runs only while WaitTimer < WaitTime, so with both at 0 nothing happens.
        if (this.WaitTimer < this.WaitTime)
        {
            this.WaitTimer += Time.deltaTime;
            if (this.WaitTimer >= this.WaitTime)
            {
                // Resetting to 0 instead of subtracting drops leftover time, so at most one child
                // starts per frame even when a frame is longer than WaitTime.
                this.WaitTimer = 0;
                Vector3 initialPosition = ChildTweenTable[this.CurrentTweenIndex].GetComponent<Transform>().localPosition;
                // Each child keeps its own y and z and moves only its x to the target lane.
                ChildTweenTable[this.CurrentTweenIndex].StartAnimation(this.EasingType, initialPosition, new Vector3(this.CurrentPosition.x, initialPosition.y, initialPosition.z), this.MovementTime);
                this.CurrentTweenIndex++;
                if (this.CurrentTweenIndex == ChildTweenTable.Length)
                {
                    // After the last child starts, zeroing both ends the sequence until the next
                    // lane change.
                    WaitTimer = WaitTime = 0.0f;
                }
            }
        }
    }
    #endregion

    #region Enumerators
    private IEnumerator UpdateInput()
    {  
        Restart();
        while (true)
        {
            // Presses are ignored while paused or after game over, since TimeDelta is 0 then.
            if (Game.GetTimeDelta() > 0)
            {
                switch (this.SelectedInput)
                {
                    // Auto currently leaves the position unchanged.
                    case InputType.Auto:
                        {
                            break;
                        }
                    case InputType.Manual:
                        {
                            float newPositionX = this.CurrentPosition.x;
                            // A press on the left half moves one lane left and one on the right
                            // half moves one lane right, clamped to the outer lanes; a single
                            // press lies on only one half, so at most one branch changes the
                            // value.
                            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                            {
                                if (Input.mousePosition.x < Screen.width * 0.5f)
                                {
                                    newPositionX = Mathf.Max(-2, newPositionX - 2);
                                }
                            }
                            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                            {
                                if (Input.mousePosition.x >= Screen.width * 0.5f)
                                {
                                    newPositionX = Mathf.Min(2, newPositionX + 2);
                                }
                            }

                            // Prevent simultaneous movements.
                            if (newPositionX != this.CurrentPosition.x)
                            {
                                this.CurrentPosition.x = newPositionX;

                                // With 4 children, MovementTime 0.125 and Modifier 2, WaitTime =
                                // 0.125 / (4 * 2) ≈ 0.0156 s, so the fourth child starts about
                                // 0.047 s after the first; Update uses scaled deltaTime, so slow
                                // motion stretches this stagger.
                                WaitTime = MovementTime / (ChildTweenTable.Length * this.Modifier);
                                WaitTimer = 0;
                                this.CurrentTweenIndex = 0;

                                Vector3 initialPosition = ChildTweenTable[this.CurrentTweenIndex].GetComponent<Transform>().localPosition;
                                ChildTweenTable[this.CurrentTweenIndex].StartAnimation(this.EasingType, initialPosition, new Vector3(this.CurrentPosition.x, initialPosition.y, initialPosition.z), this.MovementTime);
                                this.CurrentTweenIndex++;
                            }
                            break;
                        }
                }
            }
            yield return null;
        }
    }
    #endregion
}
