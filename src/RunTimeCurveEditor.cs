using UnityEngine;
using UnityEngine.UI;

public class RunTimeCurveEditor : MonoBehaviour 
{
    [SerializeField] private DifficultyScriptableObject DifficultyScriptableObject;
    [SerializeField] private RTAnimationCurve RTAnimationCurve;
    [SerializeField] private Button SaveButton;

    #region MonoBehaviour
    public void Start()
    {
        // Load variables
        this.RTAnimationCurve.ShowCurveEditor();
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.SpeedDifficultyCurve);
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.GapDifficultyCurve);
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.WallSizeDifficultyCurve);

        this.SaveButton.onClick.AddListener(delegate ()
        {
        });
    }
    #endregion
}
