/*
 * Eases a Transform's local scale from a start vector to an end vector over a set time.
 * StartAnimation arms the tween and Update steps it every frame.
 */
using UnityEngine;

public class TweenAnimationScaling : MonoBehaviour 
{
    private float Timer;
    private float AnimationTime;
    private float TimeModifier;

    private Vector3 StartScale;
    private Vector3 EndScale;

    private Transform MyTransform;
    private EasingFunctions.Type EasingType;

    public void StopAnimation()
    {
        Timer = AnimationTime;
    }

    public void StartAnimation(EasingFunctions.Type easeType, Vector3 startScale, Vector3 endScale, float time, float startTimer = 0)
    {
        if (MyTransform == null)
        {
            MyTransform = GetComponent<Transform>();
        }

        Timer = startTimer;
        AnimationTime = time;
        // A time of 0 makes this infinite, and Update then never runs the tween because the timer
        // is not below 0.
        TimeModifier = 1.0f / time;
        EasingType = easeType;
        MyTransform.localScale = startScale;
        StartScale = startScale;
        EndScale = endScale;
    }

    public void Update()
    {
        // Once the timer reaches the duration, updates stop and the last written scale remains.
        if (Timer < AnimationTime)
        {
            Timer += Time.deltaTime;
            MyTransform.localScale = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0, 1), StartScale, EndScale);
        }
    }
}
