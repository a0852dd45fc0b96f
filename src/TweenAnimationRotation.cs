/*
 * Eases a Transform's local rotation between two quaternions. StartAnimation applies the start
 * rotation and arms the timer, and Update advances it each frame until the duration passes.
 */
using System;
using UnityEngine;

public class TweenAnimationRotation : MonoBehaviour
{
    private float Timer;
    private float AnimationTime;
    private float TimeModifier;

    private Quaternion StartRotation;
    private Quaternion EndRotation;

    private Transform MyTransform;
    private EasingFunctions.Type EasingType;

    public void Start()
    {
    }

    public void StopAnimation()
    {
        Timer = AnimationTime;
    }

    public void StartAnimation(EasingFunctions.Type easeType, Quaternion startRotation, Quaternion endRotation, float time, float startTimer = 0)
    {
        if (MyTransform == null)
        {
            MyTransform = GetComponent<Transform>();
        }

        // A nonzero startTimer begins partway; 0.5 with a time of 1 jumps to about half progress
        // on the next Update.
        Timer = startTimer;
        AnimationTime = time;
        TimeModifier = 1.0f / time;
        EasingType = easeType;
        // Applying the start rotation at once avoids showing the old pose until the next frame.
        MyTransform.localRotation = startRotation;
        StartRotation = startRotation;
        EndRotation = endRotation;
    }

    public void Update()
    {
        if (Timer < AnimationTime)
        {
            Timer += Time.deltaTime;
            MyTransform.localRotation = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0, 1), StartRotation, EndRotation);
        }
    }
}
