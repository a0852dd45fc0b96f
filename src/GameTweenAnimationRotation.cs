/*
 * Turns a transform's local rotation from a start to an end rotation over a set time, one frame at
 * a time, on a coroutine. Progress advances by Game.GetTimeDelta(), and each frame the clamped
 * 0..1 ratio is handed to the easing call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameTweenAnimationRotation : MonoBehaviour {
	public void StartAnimation(EasingFunctions.Type easeType,
							  Quaternion startRotation,
							  Quaternion endRotation,
							  float time) {
		object[] parameters = new object[]{ time, easeType, startRotation, endRotation };
		// Restarting by name cancels a rotation already in progress before the new one begins.
		StopCoroutine("UpdateRotation");
		StartCoroutine("UpdateRotation", parameters);
	}

	private IEnumerator UpdateRotation(object[] parameters) {
		float time = (float) parameters[0];
		float timer = 0.0f;
		Quaternion startRotation = (Quaternion) parameters[2];
		Quaternion endRotation = (Quaternion) parameters[3];
		Transform myTransform = GetComponent<Transform>();
		myTransform.localRotation = startRotation;
		EasingFunctions.Type easeType = (EasingFunctions.Type) parameters[1];

		// The first yield comes before any easing, so the start rotation holds for one frame;
		// after the loop the exact endRotation is written to remove any easing remainder.
		while(timer < time) {
			yield return null;
			timer += Game.GetTimeDelta();
			myTransform.localRotation = EasingFunctions.Ease(easeType, Mathf.Clamp(timer / time, 0.0f, 1.0f), startRotation, endRotation);
		}
		myTransform.localRotation = endRotation;
	}
}
