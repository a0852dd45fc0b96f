/*
 * Fades a UI Graphic's color between two colors with easing, using a coroutine. StartAnimation
 * boxes the duration, easing type and colors into an array, stops any earlier fade, and starts
 * UpdateColor, which unboxes them and updates the color each frame by the game's time delta.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using System;


public class GameTweenAnimationUIColor : MonoBehaviour
{
	public void StopAnimation ()
	{
		StopCoroutine("UpdateColor");
	}

    //Starts the animations
	public void StartAnimation (EasingFunctions.Type easeType, Color startColor, Color endColor, float time)
	{
		object[] parameterTable = new object[4];
		parameterTable[0] = time;
		parameterTable[1] = easeType;
		parameterTable[2] = startColor;
		parameterTable[3] = endColor;

		// Stopping first keeps two fades from writing the color at once.
		StopAnimation();
		StartCoroutine("UpdateColor", parameterTable);
	}
	IEnumerator UpdateColor (object[] parameterTable)
	{
		float time = (float) parameterTable[0];
		float timer = 0.0f;
		Color startColor = (Color) parameterTable[2];
		Color endColor = (Color) parameterTable[3];
		Graphic myGraphic = GetComponent<Graphic>();
		myGraphic.color = startColor;

		while (timer < time)
		{
			yield return null;
			timer += Game.GetTimeDelta();

			myGraphic.color = EasingFunctions.Ease((EasingFunctions.Type) parameterTable[1], Mathf.Clamp(timer / time, 0.0f, 1.0f), startColor, endColor);
		}
		myGraphic.color = endColor;
	}
}
