/*
 * Debug toggle that shows or hides the runtime curve editor and its key panel. Start hides its own
 * object and calls UpdateToggle, which subscribes to the toggle. Each change of the toggle
 * restarts UpdateShowCurveEditor, which on the first showing registers the three difficulty curves
 * by reference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DebugToggle : MonoBehaviour
{
    [SerializeField]
    private RTAnimationCurve RtAnimationCurve;

    [SerializeField]
    private DifficultyScriptableObject Difficulty;

    [SerializeField]
    private EditKeyPanel EditKeyPanel;

    private bool ItIsInitialized;

    public void Start()
    {
        gameObject.SetActive(false);

        StartCoroutine("UpdateToggle");
    }

    private IEnumerator UpdateToggle()
    {
        ItIsInitialized = false;

        // Show or hide the curve editor with the toggle.
        GetComponent<Toggle>().onValueChanged.AddListener(
            delegate(bool value)
            {
                // Stopping any earlier run by name before starting the new one leaves a single
                // show/hide pass for the latest toggle value.
                this.StopCoroutine("UpdateShowCurveEditor");
                this.StartCoroutine("UpdateShowCurveEditor", value);
            });

        yield return null;
    }

    private IEnumerator UpdateShowCurveEditor(bool visible)
    {
        EditKeyPanel.gameObject.SetActive(visible);

        if (visible)
        {
            RtAnimationCurve.ShowCurveEditor();

            // The flag keeps the three curves from being added again each time the editor is
            // reopened.
            if (!ItIsInitialized)
            {
                ItIsInitialized = true;

                RtAnimationCurve.Add(ref Difficulty.SpeedDifficultyCurve);
                RtAnimationCurve.Add(ref Difficulty.GapDifficultyCurve);
                RtAnimationCurve.Add(ref Difficulty.WallSizeDifficultyCurve);
            }
        }
        else
        {
            RtAnimationCurve.CloseCurveEditor();
        }

        yield return null;
    }
}
