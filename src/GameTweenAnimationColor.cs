/*
 * Fades a SpriteRenderer's colour from a start to an end colour over a set time, one frame at a
 * time, on a coroutine. Progress advances by Game.GetTimeDelta(), and StopAnimation can cut a fade
 * short.
 */
using UnityEngine;
using System.Collections;

public class GameTweenAnimationColor : MonoBehaviour {
	public void StopAnimation() {
		StopCoroutine("UpdateColor");
	}

	public void StartAnimation(EasingFunctions.Type easeType,
							  Color startColor,
							  Color endColor,
							  float time) {
		object[] parameterTable = new object[]{ time, easeType, startColor, endColor };
		// Stops any running fade so only one coroutine writes the colour.
		StopAnimation();
		StartCoroutine("UpdateColor", parameterTable);
	}

	private IEnumerator UpdateColor(object[] parameterTable) {
		float time = (float) parameterTable[0];
		float timer = 0.0f;
		Color startColor = (Color) parameterTable[2];
		Color endColor = (Color) parameterTable[3];
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.color = startColor;

		// A time of zero skips the loop and sets endColor at once.
		while(timer < time) {
			yield return null;
			timer += Game.GetTimeDelta();
			spriteRenderer.color = EasingFunctions.Ease((EasingFunctions.Type) parameterTable[1], Mathf.Clamp( timer / time, 0.0f, 1.0f), startColor, endColor);
		}
		spriteRenderer.color = endColor;
	}
}
