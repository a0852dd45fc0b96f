/*
 * Slides a panel in from below the screen and back out, using a tween component on the same
 * object, and keeps its child controls non-interactive while it moves. Show activates the object
 * and cancels any pending hide before starting the show coroutine. Hide disables the controls
 * first and deactivates the object once the tween time has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Security;

public class Menu : MonoBehaviour
{
	/// <summary>
	/// Becomes true only when a show animation completes, and false as soon as a hide starts.
	/// </summary>
	private bool ItIsInteractable;

	[SerializeField]
	EasingFunctions.Type ShowAnimation = EasingFunctions.Type.OutElastic;

	[SerializeField]
	EasingFunctions.Type HideAnimation = EasingFunctions.Type.In;

	public bool IsInteractable ()
	{
		return ItIsInteractable;
	}

	public void Show(float time)
	{
		gameObject.SetActive (true);

		// Cancelling the hide keeps its delayed SetActive(false) from switching the panel off
		// right after it reappears.
		StopCoroutine ("UpdateHide");
		StartCoroutine ("UpdateShow",time);
	}

	public void Hide(float time)
	{
		StartCoroutine ("UpdateHide",time);
	}

	public Vector3 CalculateOutScreenPosition()
	{
		// The offset is one panel height down, e.g. a rect 600 high gives (0, -600, 0).
		return new Vector3(0, -GetComponent<RectTransform>().rect.height, 0);
	}

	IEnumerator UpdateShow(float time)
	{
		Selectable[] selectableChildTable = GetComponentsInChildren<Selectable>();

		foreach (Selectable Selectable in selectableChildTable)
		{
			Selectable.interactable = ItIsInteractable;
		}

		GetComponent<TweenAnimationAnchorTranslation>().StartAnimation (ShowAnimation, CalculateOutScreenPosition(), Vector3.zero, time, 0);

		yield return new WaitForSeconds (time);

		ItIsInteractable = true;

		foreach (Selectable Selectable in selectableChildTable)
		{
			Selectable.interactable = ItIsInteractable;
		}
	}

	IEnumerator UpdateHide(float time)
	{
		ItIsInteractable = false;

		Selectable[] selectableChildTable = GetComponentsInChildren<Selectable>();
		
		foreach (Selectable Selectable in selectableChildTable)
		{
			Selectable.interactable = ItIsInteractable;
		}

		GetComponent<TweenAnimationAnchorTranslation>().StartAnimation (HideAnimation, Vector3.zero, CalculateOutScreenPosition(), time, 0);

		yield return new WaitForSeconds (time);

		gameObject.SetActive (false);
	}

}
