/*
 * Lets the three difficulty curves of a DifficultyScriptableObject be edited while the game runs.
 * On start it loads them from a binary file in persistentDataPath if one exists, and registers
 * them with RTAnimationCurve. It writes them back to the same file whenever the save button is
 * clicked.
 */
using System.IO;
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
        string path = Application.persistentDataPath + "/DifficultyCurves.bytes";
        // Without a file the curves keep whatever the asset already holds.
        if (File.Exists(path))
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                // Read in the same order they are written below (speed, gap, wall size); the file
                // carries no tags, so changing the order in only one place loads curves into the
                // wrong fields.
                this.DifficultyScriptableObject.SpeedDifficultyCurve.Deserialize(reader);
                this.DifficultyScriptableObject.GapDifficultyCurve.Deserialize(reader);
                this.DifficultyScriptableObject.WallSizeDifficultyCurve.Deserialize(reader);
            }
        }
        this.RTAnimationCurve.ShowCurveEditor();
        // Passed by ref, so RTAnimationCurve receives a reference to the field itself rather than
        // a copy of its value.
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.SpeedDifficultyCurve);
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.GapDifficultyCurve);
        this.RTAnimationCurve.Add(ref this.DifficultyScriptableObject.WallSizeDifficultyCurve);

        this.SaveButton.onClick.AddListener(delegate ()
        {
            // File.Create overwrites any existing file at this path.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                this.DifficultyScriptableObject.SpeedDifficultyCurve.Serialize(writer);
                this.DifficultyScriptableObject.GapDifficultyCurve.Serialize(writer);
                this.DifficultyScriptableObject.WallSizeDifficultyCurve.Serialize(writer);
            }
            Debug.Log("Difficulty curves saved to " + path);
        });
    }
    #endregion
}
