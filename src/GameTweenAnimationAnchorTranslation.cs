/*
 * Moves a UI element's anchored position from a start to an end point over a set time, one frame
 * at a time, on a coroutine. Progress advances by Game.GetTimeDelta() instead of Time.deltaTime,
 * and the ratio passed to the easing call is clamped to 0..1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameTweenAnimationAnchorTranslation : MonoBehaviour {
	public void StartAnimation(EasingFunctions.Type easeType,
							  Vector3 startPosition,
							  Vector3 endPosition,
							  float time) {
		object[] parameterTable = new object[]{ time, easeType, startPosition, endPosition };
		// Stopping by name before starting means a new call replaces any running translation
		// instead of letting two fight over the position.
		StopCoroutine("UpdateTranslation");
		StartCoroutine("UpdateTranslation", parameterTable);
	}

	private IEnumerator UpdateTranslation(object[] parameterTable) {
		float time = (float) parameterTable[0];
		float timer = 0.0f;
		Vector3 startPosition = (Vector3) parameterTable[2];
		Vector3 endPosition = (Vector3) parameterTable[3];
		RectTransform myTransform = GetComponent<RectTransform>();
		myTransform.anchoredPosition = startPosition;

		// If time is zero or less the loop is skipped and the element jumps straight to
		// endPosition; an overshoot such as timer 0.6 with time 0.5 is clamped to 1.
		while(timer < time) {
			yield return null;
			timer += Game.GetTimeDelta();
			myTransform.anchoredPosition = EasingFunctions.Ease((EasingFunctions.Type) parameterTable[1], Mathf.Clamp( timer / time, 0.0f, 1.0f), startPosition, endPosition);
		}
		myTransform.anchoredPosition = endPosition;
	}
}
