/*
 * Asset holding the difficulty tuning: speed, gap and wall-size curves, each with a start and an
 * end value, plus a total time for the curves.
 */
using UnityEngine;

public class DifficultyScriptableObject : ScriptableObject
{

	public float TimeToCompleteCurves = 120.0f;

	public AnimationCurve SpeedDifficultyCurve;

	public float StartSpeed = 6.0f;

	public float EndSpeed = 10.0f;

	public AnimationCurve GapDifficultyCurve;

	public float StartGap = 7.0f;

	public float EndGap = 5.5f;

	public AnimationCurve WallSizeDifficultyCurve;

	public float StartWallSize = 2.0f;

	public float EndWallSize = 1.0f;
}
