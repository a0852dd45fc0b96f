/*
 * Panel for editing the selected keyframe of the selected curve through two text fields. Start
 * wires each field's end-of-edit event to parse the text and write it as that keyframe's time or
 * value. While the panel is enabled, UpdatePanel polls the selection every frame. It enables the
 * fields only when a key is selected, mirrors the key into any field not being typed in, and
 * labels the curve by comparing it with the difficulty asset's three curves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EditKeyPanel : MonoBehaviour
{
    [SerializeField]
    private RTAnimationCurve RTAnimationCurve;

    [SerializeField]
    private InputField TimeInputField;

    [SerializeField]
    private InputField ValueInputField;

    [SerializeField]
    private Text CurveLabel;

    [SerializeField]
    private DifficultyScriptableObject DifficultyScriptableObject;

    public void Start()
    {
        TimeInputField.onEndEdit.AddListener(
            delegate(string value)
            {
                float time;
                // Text that does not parse as a float is ignored, and the keyframe is left
                // unchanged.
                if (!float.TryParse(value, out time))
                {
                    return;
                }
                AnimationCurve currentCurve = this.RTAnimationCurve.GetSelectedCurve();
                // AnimationCurve.keys returns a copy of the keyframe array, so the edited array
                // must be assigned back for the change to take effect.
                Keyframe[] frames = currentCurve.keys;
                frames[this.RTAnimationCurve.GetSelectedKeyframeIndex()].time = time;
                currentCurve.keys = frames;
            });

        ValueInputField.onEndEdit.AddListener(
            delegate(string value)
            {
                float keyValue;
                if (!float.TryParse(value, out keyValue))
                {
                    return;
                }
                AnimationCurve currentCurve = this.RTAnimationCurve.GetSelectedCurve();
                Keyframe[] frames = currentCurve.keys;
                frames[this.RTAnimationCurve.GetSelectedKeyframeIndex()].value = keyValue;
                currentCurve.keys = frames;
            });
    }

    public void OnEnable()
    {
        StartCoroutine("UpdatePanel");
    }

    private IEnumerator UpdatePanel()
    {
        while (true)
        {
            // An index of -1 means no keyframe is selected.
            bool hasSelectedKey = this.RTAnimationCurve.GetSelectedKeyframeIndex() != -1;
            AnimationCurve currentCurve = this.RTAnimationCurve.GetSelectedCurve();

            // The time field serves as the reference for both fields, so interactable is written
            // only when the selection state actually changes.
            if (hasSelectedKey != TimeInputField.interactable)
            {
                TimeInputField.interactable = hasSelectedKey;
                ValueInputField.interactable = hasSelectedKey;
            }

            if (hasSelectedKey)
            {
                // Skipping the focused field keeps the per-frame refresh from overwriting text the
                // user is still typing.
                if (!TimeInputField.isFocused)
                {
                    TimeInputField.text = currentCurve.keys[this.RTAnimationCurve.GetSelectedKeyframeIndex()].time.ToString();
                }

                if (!ValueInputField.isFocused)
                {
                    ValueInputField.text = currentCurve.keys[this.RTAnimationCurve.GetSelectedKeyframeIndex()].value.ToString();
                }
            }

            // Any curve other than the asset's gap, wall-size and speed curves is labelled "None
            // Selected".
            if (currentCurve == DifficultyScriptableObject.GapDifficultyCurve)
            {
                CurveLabel.text = "Gap Difficulty Curve";
            }
            else if (currentCurve == DifficultyScriptableObject.WallSizeDifficultyCurve)
            {
                CurveLabel.text = "Wall Size Difficulty Curve";
            }
            else if (currentCurve == DifficultyScriptableObject.SpeedDifficultyCurve)
            {
                CurveLabel.text = "Speed Difficulty Curve";
            }
            else
            {
                CurveLabel.text = "None Selected";
            }

            yield return null;
        }
    }
}
