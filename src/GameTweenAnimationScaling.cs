/*
 * Scales a transform's local scale from a start to an end scale over a set time, one frame at a
 * time, on a coroutine. Progress advances by Game.GetTimeDelta() and is clamped to 0..1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameTweenAnimationScaling : MonoBehaviour {
	public void StartAnimation(EasingFunctions.Type easeType,
							  Vector3 startScale,
							  Vector3 endScale,
							  float time) {
		object[] parameters = new object[]{ time, easeType, startScale, endScale };
		// Stopping first lets a new call replace a running scale tween.
		StopCoroutine("UpdateScaling");
		StartCoroutine("UpdateScaling", parameters);
	}

	private IEnumerator UpdateScaling(object[] parameters) {
		float time = (float) parameters[0];
		float timer = 0.0f;
		Vector3 startScale = (Vector3) parameters[2];
		Vector3 endScale = (Vector3) parameters[3];
		Transform myTransform = GetComponent<Transform>();
		myTransform.localScale = startScale;
		EasingFunctions.Type easeType = (EasingFunctions.Type) parameters[1];

		// With time zero or less the loop never runs and the object snaps to endScale.
		while(timer < time) {
			yield return null;
			timer += Game.GetTimeDelta();
			myTransform.localScale = EasingFunctions.Ease(easeType, Mathf.Clamp(timer / time, 0.0f, 1.0f), startScale, endScale);
		}
		myTransform.localScale = endScale;
	}
}
