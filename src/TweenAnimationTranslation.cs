/*
 * Eases a Transform's local position, relative to its parent, between two points. StartAnimation
 * arms the tween and Update advances it each frame.
 */
using UnityEngine;

public class TweenAnimationTranslation : MonoBehaviour
{
    private float Timer;
    private float AnimationTime;
    private float TimeModifier;

    private Vector3 StartPosition;
    private Vector3 EndPosition;

    private Transform MyTransform;
    private EasingFunctions.Type EasingType;

    public void StopAnimation()
    {
        Timer = AnimationTime;
    }

    public void StartAnimation(EasingFunctions.Type easeType, Vector3 startPosition, Vector3 endPosition, float time, float startTimer = 0)
    {
        if (MyTransform == null)
        {
            MyTransform = GetComponent<Transform>();
        }

        // Restarting mid-tween resets the timer, so any animation in progress is replaced rather
        // than queued.
        Timer = startTimer;
        AnimationTime = time;
        TimeModifier = 1.0f / time;
        EasingType = easeType;
        MyTransform.localPosition = startPosition;
        StartPosition = startPosition;
        EndPosition = endPosition;
    }

    public void Update()
    {
        if (Timer < AnimationTime)
        {
            Timer += Time.deltaTime;
            // Clamped progress keeps easing input within 0 to 1, even when the frame delta pushes
            // the timer past the duration.
            MyTransform.localPosition = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0, 1), StartPosition, EndPosition);
        }
    }
}
