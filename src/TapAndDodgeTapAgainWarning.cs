/*
 * Handles the Escape key as a two-press confirmation. The first press slides in a warning panel
 * whose text depends on whether the end menu is open or a game is running. A second press while
 * the panel is still active hides it and acts. It leaves the end menu, or ends the running game
 * and returns to the start menu, or quits the application. A video ad plays first unless the
 * no-ads purchase is recorded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class TapAndDodgeTapAgainWarning : MonoBehaviour {
	[SerializeField] private TweenAnimationAnchorTranslation Panel;
	[SerializeField] private float VisibleTime = 2.0f;
	[SerializeField] private float AnimationTime = 0.25f;
	[SerializeField] private Text Label;
	[SerializeField] private MobilePackage MobilePackage;
	[SerializeField] private StartMenuComponent StartMenu;
	[SerializeField] private ChartBoostAdvertisementManager AdvertisementManager;
	[SerializeField] private EndMenuComponent EndMenu;
	[SerializeField] private AdvertisementTracker AdvertisementTracker;

	public void Start() {
		StartCoroutine("UpdateInput");
	}

	public void SetText(string text) {
		Label.text = text;
	}

	private IEnumerator UpdateInput() {
		while (true) {
			if (Input.GetKeyUp(KeyCode.Escape)) {
				// An inactive panel means this is the first press; the panel stays active for
				// VisibleTime plus AnimationTime (2.25 s by default), which is the window for the
				// second press.
				if (!Panel.gameObject.activeSelf) {
					StartCoroutine("UpdateShowPanel");

					if (EndMenu.gameObject.activeSelf ||
						MobilePackage.GetGame().IsRunning()) {
						SetText("PRESS AGAIN TO GO TO MENU");
					} else {
						SetText("PRESS AGAIN TO CLOSE");
					}
				} else {
					StopCoroutine("UpdateShowPanel");
					Panel.gameObject.SetActive(false);

					// The end menu is checked first, then a running game; the app quits only if
					// neither applies.
					if (EndMenu.gameObject.activeSelf) {
						if (!AdvertisementTracker.HasNoAdvertisementIAPBought()) {
							// The follow-up runs inside the ad callback whatever the result, so it
							// waits for the ad to close.
							AdvertisementManager.ShowAdvertisement("video", (result) => {
								EndMenu.Hide(true);
							});
						} else {
							EndMenu.Hide(true);
						}
					} else if (MobilePackage.GetGame().IsRunning()) {
						if (!AdvertisementTracker.HasNoAdvertisementIAPBought()) {
							AdvertisementManager.ShowAdvertisement("video", (result) => {
								MobilePackage.GetGame().SetIsGameOver(true, false);
								MobilePackage.GetGame().RestartEverything();
								StartMenu.Show(false);
							});
						} else {
							MobilePackage.GetGame().SetIsGameOver(true, false);
							MobilePackage.GetGame().RestartEverything();
							StartMenu.Show(false);
						}
					} else {
						Application.Quit();
					}
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Slides the panel in from a quarter screen below, holds it for VisibleTime, slides it back
	/// out, then deactivates it once the out tween has had AnimationTime to finish.
	/// </summary>
	private IEnumerator UpdateShowPanel() {
		Panel.gameObject.SetActive(true);
		Panel.StartAnimation(EasingFunctions.Type.OutElastic,
							 Vector3.down * Screen.height * 0.25f,
							 Vector3.zero,
							 AnimationTime,
							 0.0f);

		yield return new WaitForSeconds(VisibleTime);

		Panel.StartAnimation(EasingFunctions.Type.In,
							 Vector3.zero,
							 Vector3.down * Screen.height * 0.25f,
							 AnimationTime,
							 0.0f);

		yield return new WaitForSeconds(AnimationTime);
		Panel.gameObject.SetActive(false);
	}
}
