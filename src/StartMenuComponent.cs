/*
 * Drives the start menu: the sound toggle, the Play button, and the animated show and hide of the
 * menu. Show starts UpdateShow and a per-frame high-score refresh. UpdateShow waits for the store
 * to initialise, slides the foot panel in and fades the high-score label in. Play calls Hide, and
 * UpdateHide locks input, animates the menu out, then starts the game with the forced reward. Both
 * sequences disable every child Selectable while they animate so no button can be pressed
 * mid-transition.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class StartMenuComponent : MonoBehaviour {
	[SerializeField] private Button PlayButton;
	[SerializeField] private TweenAnimationAnchorTranslation FootPanelAnimation;
	[SerializeField] private Text HighScoreLabel;
	[SerializeField] private Toggle SoundToggle;
	[SerializeField] private ChartBoostAdvertisementManager AdvertisementManager;
	[SerializeField] private MobilePackage MobilePackage;
	[SerializeField] private RewardManager RewardManager;
	[SerializeField] private StoreManager StoreManager;

	public void Show(bool firstTime) {
		gameObject.SetActive(true);
		StartCoroutine("UpdateShow", firstTime);
		StartCoroutine("UpdateHighScore");
	}

	public void Hide() {
		StartCoroutine("UpdateHide");
	}

	public void Start() {
		// Turning the toggle on saves the current volume and mutes; turning it off restores the
		// saved value. For example, volume 0.8 goes to 0, then back to 0.8.
		float previous_volume = AudioListener.volume;
		SoundToggle.onValueChanged.AddListener((value) => {
			if (!value) {
				AudioListener.volume = previous_volume;
			} else {
				previous_volume = AudioListener.volume;
				AudioListener.volume = 0.0f;
			}
		});

		PlayButton.onClick.AddListener(() => {
			Hide();
		});
	}

	private IEnumerator UpdateHide() {
		// Input is locked first so Play cannot be pressed again while the menu is leaving.
		Selectable[] selectableChildTable = GetComponentsInChildren<Selectable>();
		foreach (Selectable selectable in selectableChildTable) {
			selectable.interactable = false;
		}

		Color highScoreLabelColor = HighScoreLabel.GetComponent<Text>().color;
		HighScoreLabel.GetComponent<TweenAnimationColor>().StartAnimation(EasingFunctions.Type.Regular,
																		  highScoreLabelColor,
								 									 	  new Color(highScoreLabelColor.r, highScoreLabelColor.g,
								 									 			    highScoreLabelColor.b, 0.0f),
								 									 	  0.25f,
								 									 	  0.0f);
		FootPanelAnimation.StartAnimation(EasingFunctions.Type.In,
										  Vector3.zero,
										  Vector3.down * Screen.height * 0.5f,
										  0.25f,
										  0.0f);
		// The wait matches the 0.25 s tweens, so the menu is deactivated only after they finish.
		yield return new WaitForSeconds(0.25f);

		gameObject.SetActive(false);
		// The forced reward is looked up and passed to StartPlaying before ForcedRewardUsed is
		// called.
		MobilePackage.GetGame().StartPlaying(RewardManager.GetRewardIconByType(RewardManager.ForcedReward));
		RewardManager.ForcedRewardUsed();
	}

	private IEnumerator UpdateShow(bool firstTime) {
		MobilePackage.GetGame().BackToMenuSelected();

		Selectable[] selectableChildTable = GetComponentsInChildren<Selectable>();
		HighScoreLabel.gameObject.SetActive(false);
		foreach (Selectable selectable in selectableChildTable) {
			selectable.interactable = false;
		}

		// The foot panel stays hidden until StoreManager reports it is initialised, then it slides
		// up from half a screen below.
		FootPanelAnimation.gameObject.SetActive(false);
		while (!StoreManager.IsInitialized())
			yield return null;
		FootPanelAnimation.gameObject.SetActive(true);

		FootPanelAnimation.StartAnimation(EasingFunctions.Type.OutElastic,
										 Vector3.down * Screen.height * 0.5f,
										 Vector3.zero,
										 0.5f,
										 0.0f);
		yield return new WaitForSeconds(0.5f);

		HighScoreLabel.gameObject.SetActive(true);
		Text highScoreLabelText = HighScoreLabel.GetComponent<Text>();
		// The label is made fully transparent first, so the fade runs from alpha 0 to 1 in its own
		// colour.
		Color originalColor = highScoreLabelText.color;
		highScoreLabelText.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0.0f);
		HighScoreLabel.GetComponent<TweenAnimationColor>().StartAnimation(EasingFunctions.Type.Out,
																		  highScoreLabelText.color,
								 									 	  new Color(originalColor.r, originalColor.g, originalColor.b, 1.0f),
								 									 	  0.5f,
								 									 	  0.0f);
		HighScoreLabel.GetComponent<Text>().text = "HighScore: " + MobilePackage.GetGame().GetHighScore();

		// BackToMenuLoaded is called only on later visits, not on the first show.
		if (!firstTime) {
			MobilePackage.GetGame().BackToMenuLoaded();
		}

		foreach (Selectable selectable in selectableChildTable) {
			selectable.interactable = true;
		}
	}

	/// <summary>
	/// Rewrites the high-score text every frame and never exits; it ends only when the object is
	/// deactivated or the coroutine is stopped.
	/// </summary>
	private IEnumerator UpdateHighScore() {
		while (true) {
			yield return null;
			HighScoreLabel.text = "HighScore: " + MobilePackage.GetGame().GetHighScore().ToString();
		}
	}
}
