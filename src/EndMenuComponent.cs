/*
 * Runs the end-of-round menu. Show reveals the score, completes the score achievements and saves
 * the score; the save callback then asks AdvertisementTracker whether an ad is due. Depending on
 * the answer, UpdateShow slides in the score panel with a rewarded-ad offer or with the retry,
 * share and menu buttons, or a forced video plays first. Accepting the offer, or reaching a
 * counted schedule after buying no-ads, opens a random reward spinner whose reward is stored for
 * the next retry. The share button saves a screenshot that the other-share button sends on, while
 * the Facebook button shares a link.
 */
using Facebook.Unity;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EndMenuComponent : MonoBehaviour
{
	/// <summary>
	/// Looked up by the name "Game" in Start if not assigned; it is used only for the share text.
	/// </summary>
	private Game _GameMgr;

	[SerializeField]
    private TweenAnimationScaling SharePanel;

	[SerializeField]
	private TweenAnimationScaling NoNetworkPanel;
	
	[SerializeField]
	private Button RetryButton;

	[SerializeField]
	private Button ShareButton;

	[SerializeField]
	private Button MenuButton;

	[SerializeField]
	private Button FBShareButton;

	[SerializeField]
	private Button OtherShareButton;

	[SerializeField]
	private MediaShareManager MediaShareManager;

	[SerializeField]
	private MobilePackage MobilePackage;

	[SerializeField]
	private ChartBoostAdvertisementManager AdvertisementManager;

	[SerializeField]
	private AdvertisementTracker AdvertisementTracker;

	[SerializeField]
	private GameObject ScorePanel;

	[SerializeField]
	private GameObject ShadowAdvertisement;

	[SerializeField]
	private GameObject ShadowWithoutAdvertisement;

	[SerializeField]
	private StartMenuComponent StartMenu;

	[SerializeField]
	private Button NoAdvertisementButton;

	[SerializeField]
	private Button YesAdvertisementButton;

	[SerializeField]
	private TweenAnimationAnchorTranslation ButtonPanel;

	[SerializeField]
	private TweenAnimationColor BackgroundTweenAnimation;

	[SerializeField]
	private Text Label0;

	[SerializeField]
	private Text Label1;

	[SerializeField]
	private Text HighscoreLabel0;

	[SerializeField]
	private Text HighscoreLabel1;

	[SerializeField]
	private RewardPanel RewardPanel;

	[SerializeField]
	private GameObject AdvertisementPanel;

	[SerializeField]
	private RewardManager RewardManager;

	/// <summary>
	/// Range for how many ad-free end menus a no-ads buyer sees per reward spinner. Integer
	/// Random.Range excludes the maximum, so the defaults give 5 to 7.
	/// </summary>
	[SerializeField]
	private int NoAdsRewardMinimum = 5;

	[SerializeField]
	private int NoAdsRewardMaximum = 8;

	/// <summary>
	/// Set when a video plays from this menu so that the Menu button does not show another one; it
	/// is reset in Show.
	/// </summary>
	private bool JustViewedAnAdd;

	/// <summary>
	/// For no-ads buyers, this counts down on each ad-free showing. Zero triggers the reward
	/// spinner, and the next Show rerolls it.
	/// </summary>
	private int NoAdsRewardCounter;
	
	private string _screenshotPath = string.Empty;
	
	private WaitForSeconds HalfASecondWaitTime = new WaitForSeconds(0.5f);

	public void Show()
	{
		JustViewedAnAdd = false;

		// The count is rerolled only once it has run out, so the countdown carries across rounds.
		// For example, a roll of 5 counts 4, 3, 2, 1, 0 over five menus, and the fifth one shows
		// the spinner.
		if (AdvertisementTracker.HasNoAdvertisementIAPBought() && NoAdsRewardCounter == 0)
		{
			NoAdsRewardCounter = UnityEngine.Random.Range(NoAdsRewardMinimum, NoAdsRewardMaximum);
		}

		gameObject.SetActive(true);

		HighscoreLabel0.text = MobilePackage.GetGame().GetScore().ToString();
		HighscoreLabel1.text = MobilePackage.GetGame().GetScore().ToString();

		ButtonPanel.gameObject.SetActive(false);

		ScorePanel.SetActive(false);
		ShadowWithoutAdvertisement.SetActive(false);
		ShadowAdvertisement.SetActive(false);

		Color color = BackgroundTweenAnimation.GetComponent<Graphic>().color;
		BackgroundTweenAnimation.StartAnimation(EasingFunctions.Type.Regular, color.ReplaceAlpha(0.0f), color, 0.25f, 0.0f);

		// Complete the achievements the score has reached.
		if (MobilePackage.GetGame().GetScore() >= 250)
		{
			// The checks are cumulative, so a score of 800 completes the 250, 500 and 750
			// achievements on every showing.
			GameCenterConnection.CompleteAchievement(AchievementManager.GetId(AchievementManager.AchievementType.Points250), null);
		}
		if (MobilePackage.GetGame().GetScore() >= 500)
		{
			GameCenterConnection.CompleteAchievement(AchievementManager.GetId(AchievementManager.AchievementType.Points500), null);
		}
		if (MobilePackage.GetGame().GetScore() >= 750)
		{
			GameCenterConnection.CompleteAchievement(AchievementManager.GetId(AchievementManager.AchievementType.Points750), null);
		}
		if (MobilePackage.GetGame().GetScore() >= 1000)
		{
			GameCenterConnection.CompleteAchievement(AchievementManager.GetId(AchievementManager.AchievementType.Points1000), null);
		}
		if (MobilePackage.GetGame().GetScore() >= 5000)
		{
			GameCenterConnection.CompleteAchievement(AchievementManager.GetId(AchievementManager.AchievementType.Points5000), null);
		}

		ScoreManager.SaveScore(
            MobilePackage.GetGame().GetScore(),
			delegate(bool isHighScore)
			{
				AdvertisementTracker.Decrement();
				string advertisementName = AdvertisementTracker.CalculateAdvertisement();

				if (isHighScore)
				{
					Label0.text = "New HighScore!";
					Label1.text = "New HighScore!";

					MobilePackage.GetGame().SetHighScore(MobilePackage.GetGame().GetScore());
				}
				else
				{
					Label0.text = "Score: ";
					Label1.text = "Score: ";
				}

				if (advertisementName.Equals(string.Empty))
				{
					// Show without ad.
					StartCoroutine("UpdateShow", false);
				}
				else if(AdvertisementManager.IsAdvertisementReady(advertisementName))
				{
					// Show with ad only if an ad was ready.
					if (advertisementName == "rewardedVideo")
					{
						// A rewarded video is only offered here; it plays only if the player
						// presses the yes button.
						StartCoroutine("UpdateShow", true);
					}
					else
					{
						// After the forced video, the callback shows the plain menu and has the
						// tracker lower the forced chance by 0.1 and reroll the counter.
						AdvertisementManager.ShowAdvertisement(
							advertisementName, 
							delegate(string result)
							{
								JustViewedAnAdd = true;

								StartCoroutine("UpdateShow", false);
								AdvertisementTracker.AddShown(advertisementName);
							});
					}
				}
				else
				{
					// If an ad was due but not ready, the menu appears without one. The tracker is
					// left untouched, so the counter stays at or below zero and the ad is still
					// due next round.
					StartCoroutine("UpdateShow", false);
				}
			});
	}

	public void Hide(bool showStartMenu)
	{
		StartCoroutine("UpdateHide", showStartMenu);
	}

	void FBInitialised()
	{
		Debug.Log("FB initialised");
	}

	void FBHidden(bool isHidden)
	{
		Debug.Log("FB hidden = " + isHidden);
	}

	public void Start()
	{
		FB.Init(FBInitialised, FBHidden, "FB initialised");

		if (_GameMgr == null)
		{
			_GameMgr = GameObject.Find("Game").GetComponent<Game>();
		}

		RetryButton.onClick.AddListener(
			delegate()
			{
				// Retry starts a new game carrying the reward last stored through
				// SaveForcedReward, then marks that reward as used.
				MobilePackage.GetGame().RestartEverything();
				MobilePackage.GetGame().StartPlaying(RewardManager.GetRewardIconByType(RewardManager.ForcedReward));
				
				RewardManager.ForcedRewardUsed();

				Hide(false);
			});

		ShareButton.onClick.AddListener(
			delegate()
			{
				StartCoroutine("UpdateShare");
			});

		OtherShareButton.onClick.AddListener(
			delegate()
			{
				StartCoroutine("UpdateShareOther");
			});

		FBShareButton.onClick.AddListener(
			delegate()
			{
				StartCoroutine("FacebookShare");
			});

		MenuButton.onClick.AddListener(
			delegate()
			{
				// A forced video plays before returning to the start menu, unless the player
				// bought no-ads or a video already played from this menu.
				if (!AdvertisementTracker.HasNoAdvertisementIAPBought() && !JustViewedAnAdd)
				{
					AdvertisementManager.ShowAdvertisement(
						"video",
						delegate(string result)
						{
							Hide(true);
						});
				}
				else
				{
					Hide(true);
				}
			});

		YesAdvertisementButton.onClick.AddListener(
			delegate()
			{
				// This is set before the video starts so that the Menu button will not show a
				// second one.
				JustViewedAnAdd = true;
				AdvertisementManager.ShowAdvertisement(
					"rewardedVideo",
					delegate(string result)
					{
						// Only a "rewardedVideo" result grants the spinner and hides the offer.
						// AddShown with this name rerolls the next ad without lowering the forced
						// chance, since only "video" lowers it.
						if (result == "rewardedVideo")
						{
							StartRewardSpinner();

							AdvertisementPanel.gameObject.SetActive(false);

							AdvertisementTracker.AddShown("rewardedVideo");
						}
						else
						{
							Debug.Log("Should never get here! EndMenuComponent.UpdateDiedAdvertisement");
						}
					});
			});

		NoAdvertisementButton.onClick.AddListener(
			delegate()
			{
				// Declining raises the forced chance by 0.2 and rerolls the counter before the
				// offer slides away.
				AdvertisementTracker.SaidNo();

				StartCoroutine("UpdateSwitch");
			});
	}

	private void StartRewardSpinner()
	{
		// Picks a reward type uniformly from 0 to Count-1, because integer Range excludes its
		// maximum. The reward is stored for the next Retry, then shown, and the panel's callback
		// brings in the buttons.
		RewardManager.Reward reward = RewardManager.GetRewardIconByType((RewardManager.Reward.Type)UnityEngine.Random.Range(0, (int)RewardManager.Reward.Type.Count));
		RewardManager.SaveForcedReward(reward.MyType);

		RewardPanel.Show(
			reward,
			delegate()
            {
                StartCoroutine("UpdateShowAfterReward");
            });
	}

	private IEnumerator UpdateShare()
	{
		// The buttons are hidden first, and the wait for end of frame lets the screenshot read the
		// fully rendered screen without them.
		ButtonPanel.gameObject.SetActive(false);

		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height);
		texture.ReadPixels(new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), 0, 0);
		texture.Apply();

		_screenshotPath = UnityEngine.Application.persistentDataPath + "/shareImage.jpg";
		if (File.Exists(_screenshotPath))
		{
			// Any older screenshot is removed first. The new one is then written as a JPEG, and
			// the texture is destroyed to free its memory.
			File.Delete(_screenshotPath);	
		}
		File.WriteAllBytes(_screenshotPath, texture.EncodeToJPG());
		Destroy(texture);

		// Attepmt to share.
		if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network, a notice pops in and closes on a tap or after 2.5 seconds of
			// accumulated frame time.
			NoNetworkPanel.gameObject.SetActive(true);

			yield return null;

			NoNetworkPanel.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.one, 0.75f, 0.0f);

			float spentTime = 0;
			while (!UnityEngine.Input.GetMouseButtonDown(0) && spentTime < 2.5f)
			{
				spentTime += Time.deltaTime;
				yield return null;
			}

			NoNetworkPanel.StartAnimation(EasingFunctions.Type.In, Vector3.one, Vector3.zero, 0.5f, 0.0f);

			yield return HalfASecondWaitTime;

			NoNetworkPanel.gameObject.SetActive(false);
		}
		else
		{
			SharePanel.gameObject.SetActive(true);

			yield return null;

			SharePanel.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.zero, Vector3.one, 0.75f, 0.0f);

			while (!UnityEngine.Input.GetMouseButtonDown(0))
			{
				yield return null;
			}

			SharePanel.StartAnimation(EasingFunctions.Type.In, Vector3.one, Vector3.zero, 0.5f, 0.0f);

			yield return HalfASecondWaitTime;

			SharePanel.gameObject.SetActive(false);
        }

		ButtonPanel.gameObject.SetActive(true);
	}

	private void ShareCallback(IShareResult result)
	{
		// A cancelled or failed share logs the error; otherwise the post id is logged when
		// present, or a success message.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
		}
		else if (!String.IsNullOrEmpty(result.PostId))
		{
			Debug.Log(result.PostId);
		}
		else
		{
			Debug.Log("ShareLink success!");
		}
	}

	private IEnumerator FacebookShare()
	{
		FB.ShareLink(
			new Uri("http://studio.example/"),
			"Tap And Dodge",
			GetDefaultText(),
			new Uri("https://lh3.googleusercontent.com/hPYmWXPCnHdymOpnhFzDlJ3NFQGfqkj4pWO04PN7SfPJpDIOdgQkDV73UGzONg5f_lo=w300-rw"),
			ShareCallback);

		yield return null;
	}

	private string GetDefaultText()
	{
		int highscore = _GameMgr.GetScore();
        string defaultText = "I got " + highscore + " points in #tapanddodge. Can you beat me? http://studio.example/";
		// A current score at or above ScoreManager.LocalHighScore switches the message to the
		// new-highscore wording.
		if (highscore >= ScoreManager.LocalHighScore) 
		{
			defaultText = "I got a new highscore of " + highscore + " points in #tapanddodge. Can you beat me? http://studio.example/";
		}

		return defaultText;
	}

	private IEnumerator UpdateShareOther()
	{
		yield return null;

		string shareText = GetDefaultText();
		Debug.Log(shareText);
		MediaShareManager.ShareJPG(
			shareText, 
			_screenshotPath, 
			"http://studio.example/", 
			string.Empty);
	}
	
	private IEnumerator UpdateSwitch()
	{
		// On declining, the score panel slides a screen height upward over 0.5. Then the offer is
		// hidden and the menu shows again without an ad.
		ScorePanel.GetComponent<TweenAnimationAnchorTranslation>().StartAnimation(EasingFunctions.Type.In, Vector3.zero, Vector3.up * Screen.height, 0.5f, 0.0f);

		yield return HalfASecondWaitTime;

		ShadowAdvertisement.SetActive(false);

		StartCoroutine("UpdateShow", false);
	}

	private IEnumerator UpdateShowAfterReward()
	{
        // Runs after the reward panel finishes. The buttons slide up from half a screen below and
        // stay non-interactive for the 0.5 wait, so taps cannot land mid-slide.
        List<Selectable> selectableTable = new List<Selectable>();
        
        ButtonPanel.gameObject.SetActive(true);
		ButtonPanel.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.down * Screen.height * 0.5f, Vector3.zero, 0.5f, 0.0f);

		selectableTable.AddRange(ButtonPanel.GetComponentsInChildren<Selectable>());

		foreach (Selectable selector in selectableTable)
		{
			selector.interactable = false;
		}

		yield return HalfASecondWaitTime;

		foreach (Selectable selector in selectableTable)
		{
			selector.interactable = true;
		}
	}

	private IEnumerator UpdateHide(bool backToStartMenu)
	{
		// The score panel slides up, the buttons slide down and the backdrop fades out together,
		// all within the half-second wait.
		ScorePanel.GetComponent<TweenAnimationAnchorTranslation>().StartAnimation(EasingFunctions.Type.In, Vector3.zero, Vector3.up * Screen.height, 0.5f, 0.0f);
		
		ButtonPanel.StartAnimation(EasingFunctions.Type.In, Vector3.zero, Vector3.down * Screen.height * 0.5f, 0.5f, 0.0f);

		Color color = BackgroundTweenAnimation.GetComponent<Graphic>().color;
		BackgroundTweenAnimation.StartAnimation(EasingFunctions.Type.Regular, color, color.ReplaceAlpha(0.0f), 0.25f, 0.0f);
		
		yield return HalfASecondWaitTime;

		// Restores the backdrop's original color, because the next Show reads the current color as
		// its fade-in target.
		BackgroundTweenAnimation.GetComponent<Graphic>().color = color;

		ScorePanel.SetActive(false);
		
		ShadowWithoutAdvertisement.SetActive(false);

		if (backToStartMenu)
		{
			// Only the start-menu path resets the game here, since Retry already restarted it
			// before hiding.
			MobilePackage.GetGame().RestartEverything();
			StartMenu.Show(false);
		}

		gameObject.SetActive(false);
	}

	private IEnumerator UpdateShow(bool withAdvertisement)
	{
		ScorePanel.SetActive(true);

		ScorePanel.GetComponent<TweenAnimationAnchorTranslation>().StartAnimation(EasingFunctions.Type.OutElastic, Vector3.up * Screen.height, Vector3.zero, 0.5f, 0.0f);

		List<Selectable> selectableTable = new List<Selectable>();

		if (withAdvertisement)
		{
			// With an ad due, only the rewarded offer is shown; the buttons stay hidden until the
			// player accepts or declines.
			ShadowAdvertisement.SetActive(true);

			AdvertisementPanel.SetActive(true);
			selectableTable.AddRange(ShadowAdvertisement.GetComponentsInChildren<Selectable>());
		}
		else
		{
			if (AdvertisementTracker.HasNoAdvertisementIAPBought())
			{
				NoAdsRewardCounter = Math.Max(0, NoAdsRewardCounter - 1);
			}

			// Show without ad button.
			if (AdvertisementTracker.HasNoAdvertisementIAPBought() && NoAdsRewardCounter == 0)
			{
				// When the countdown reaches zero, a no-ads buyer gets the reward layout instead
				// of the buttons, and the spinner starts after the wait below.
				ShadowAdvertisement.SetActive(true);
			}
			else
			{
				ShadowWithoutAdvertisement.SetActive(true);

				ButtonPanel.gameObject.SetActive(true);
				ButtonPanel.StartAnimation(EasingFunctions.Type.OutElastic, Vector3.down * Screen.height * 0.5f, Vector3.zero, 0.5f, 0.0f);

				selectableTable.AddRange(ShadowWithoutAdvertisement.GetComponentsInChildren<Selectable>());
				selectableTable.AddRange(ButtonPanel.GetComponentsInChildren<Selectable>());
			}
		}

		foreach (Selectable selector in selectableTable)
		{
			selector.interactable = false;
		}

		yield return HalfASecondWaitTime;

		// This is re-checked after the wait: for a no-ads buyer at zero it starts the spinner,
		// whose completion brings in the buttons.
		if (AdvertisementTracker.HasNoAdvertisementIAPBought() && NoAdsRewardCounter == 0)
		{
			StartRewardSpinner();
		}

		foreach (Selectable selector in selectableTable)
		{
			selector.interactable = true;
		}
	}
}
