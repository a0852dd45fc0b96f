/*
 * Eases a RectTransform's anchored position between two points. StartAnimation arms the tween, and
 * Update advances it each frame until the timer reaches the duration.
 */
using UnityEngine;

public class TweenAnimationAnchorTranslation : MonoBehaviour
{
    private float Timer;
    private float AnimationTime;
    private float TimeModifier;

    private Vector3 StartPosition;
    private Vector3 EndPosition;

    private RectTransform MyTransform;
    private EasingFunctions.Type EasingType;

    public void StopAnimation()
    {
        // Halts the tween where it is without snapping to the end position.
        Timer = AnimationTime;
    }

    public void StartAnimation(EasingFunctions.Type easeType, Vector3 startPosition, Vector3 endPosition, float time, float startTimer = 0)
    {
        if (MyTransform == null)
        {
            MyTransform = GetComponent<RectTransform>();
        }

        Timer = startTimer;
        AnimationTime = time;
        // The reciprocal turns elapsed time into progress; with a time of 0.25, 0.1 seconds
        // elapsed gives 0.4.
        TimeModifier = 1.0f / time;
        EasingType = easeType;
        MyTransform.anchoredPosition = startPosition;
        StartPosition = startPosition;
        EndPosition = endPosition;
    }

    public void Update()
    {
        if (Timer < AnimationTime)
        {
            Timer += Time.deltaTime;
            MyTransform.anchoredPosition = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0, 1), StartPosition, EndPosition);
        }
    }
}
