/*
 * Eases a UI Graphic's color between two colors. StartAnimation sets the start color and arms the
 * timer, and Update advances it each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TweenAnimationColor : MonoBehaviour
{
    private float Timer;
    private float AnimationTime;
    private float TimeModifier;

    private Color StartColor;
    private Color EndColor;

    private Graphic MyGraphic;
    private EasingFunctions.Type EasingType;

    public void StopAnimation()
    {
        Timer = AnimationTime;
    }

    public void StartAnimation(EasingFunctions.Type easeType, Color startColor, Color endColor, float time, float startTimer = 0)
    {
        if (MyGraphic == null)
        {
            // The Graphic is looked up only on the first call and reused after that.
            MyGraphic = GetComponent<Graphic>();
        }

        Timer = startTimer;
        AnimationTime = time;
        TimeModifier = 1.0f / time;
        EasingType = easeType;
        MyGraphic.color = startColor;
        StartColor = startColor;
        EndColor = endColor;
    }

    public void Update()
    {
        if (Timer < AnimationTime)
        {
            Timer += Time.deltaTime;
            // On the last frame the timer can overshoot the duration, but clamping caps progress
            // at 1 so the color lands exactly on EndColor.
            MyGraphic.color = EasingFunctions.Ease(EasingType, Mathf.Clamp(Timer * TimeModifier, 0, 1), StartColor, EndColor);
        }
    }
}
