/*
 * Unit tests that build game objects in the test process and advance the engine one frame at a
 * time with Engine.Frame. They cover ad timing, score saving, point batching, saved rewards, the
 * no-ads purchase and public calls the game itself never makes. Several tests change shared static
 * state such as the data path and the sign-in flag.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    static void UseTempDataPath()
    {
        // A new folder for each call keeps values saved by earlier tests out of the next one.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    static int DecrementsUntilAnAd(AdvertisementTracker tracker)
    {
        int count = 0;
        // Stops at the first non-empty answer or after 10 decrements, so a result of 10 means no
        // ad was offered.
        for (; tracker.CalculateAdvertisement() == string.Empty && count < 10; count++)
        {
            tracker.Decrement();
        }
        return count;
    }

    [Fact]
    public void AdvertisementTrackerOffersARewardFirstThenAnInterstitialAfterNoesAndNothingOnceNoAdsIsBought()
    {
        AdvertisementTracker tracker = new GameObject("Tracker").AddComponent<AdvertisementTracker>();
        Engine.Frame();
        // After the first frame, three or four decrements bring the first offer, which is a
        // rewarded video.
        Assert.InRange(DecrementsUntilAnAd(tracker), 3, 4);
        Assert.Equal("rewardedVideo", tracker.CalculateAdvertisement());

        // Five refusals switch later offers to the plain video, which then comes after two or
        // three decrements.
        for (int i = 0; i < 5; i++)
        {
            tracker.SaidNo();
        }
        Assert.InRange(DecrementsUntilAnAd(tracker), 2, 3);
        Assert.Equal("video", tracker.CalculateAdvertisement());

        tracker.SetNoAdvertisementIAPBought(true);
        Assert.Equal(string.Empty, tracker.CalculateAdvertisement());
        tracker.SetNoAdvertisementIAPBought(false);
        tracker.SaidNo();
        tracker.SetNoAdvertisementIAPBought(true);
        // Refusing once more while the purchase flag is set yields no ad within the 10-decrement
        // cap.
        Assert.Equal(10, DecrementsUntilAnAd(tracker));
    }

    [Fact]
    public void ScoreManagerStoresOnlyAStrictlyHigherScore()
    {
        UseTempDataPath();
        // Five above the stored best is sure to be a new high score; the nullable array records
        // which callbacks ran and what each received.
        int best = ScoreManager.LocalHighScore + 5;
        bool?[] results = new bool?[3];
        ScoreManager.SaveScore(best, isNew => results[0] = isNew);
        // The frames let the first save finish before the equal and lower saves, which must both
        // report false.
        Frames(3);
        ScoreManager.SaveScore(best, isNew => results[1] = isNew);
        ScoreManager.SaveScore(best - 1, isNew => results[2] = isNew);
        Frames(3);
        Assert.Equal(new bool?[] { true, false, false }, results);
        Assert.Equal(best, EncryptedPlayerPrefs.GetInt("Score", -1));
        Assert.Equal(best, ScoreManager.LocalHighScore);
    }

    [Fact]
    public void PointsAddedWhileABatchIsCountedAreKept()
    {
        Game game = null;
        Engine.BuildScene(() =>
        {
            MusicMgr music = new GameObject("ScoreGame").AddComponent<MusicMgr>();
            Scenes.Set(music, "_mixer", new UnityEngine.Audio.AudioMixer());
            Scenes.Set(music, "GameVolumeNames", new[] { "Game01Vol", "Game02Vol" });
            Scenes.Set(music, "LoopClip", AudioClip.Create("Loop", 44100, 2, 44100, false));
            game = music.gameObject.AddComponent<Game>();
            Scenes.Set(game, "MusicMgr", music);
        });
        // The second 5 arrives three frames in, while the first batch is still being counted; 60
        // frames later both must be in the total of 10.
        game.AddPoints(5);
        Frames(3);
        game.AddPoints(5);
        Frames(60);
        Assert.Equal(10, game.GetScore());
        // Destroying the object and running one frame keeps this game out of later tests.
        UnityEngine.Object.Destroy(game.gameObject);
        Engine.Frame();
    }

    [Fact]
    public void ForcedRewardIsKeptAcrossARestartUntilUsed()
    {
        UseTempDataPath();
        // Each new RewardManager reads saved state the way a restart would, and the first one
        // finds no reward.
        Assert.False(new GameObject("Rewards").AddComponent<RewardManager>().HasForcedReward);
        new GameObject("Rewards").AddComponent<RewardManager>().SaveForcedReward(RewardManager.Reward.Type.Velocity);

        RewardManager restarted = new GameObject("Rewards").AddComponent<RewardManager>();
        Assert.Equal(RewardManager.Reward.Type.Velocity, restarted.ForcedReward);
        // Using the reward clears it both in memory and in storage, so the next instance finds
        // none.
        restarted.ForcedRewardUsed();
        Assert.Equal(RewardManager.Reward.Type.None, restarted.ForcedReward);
        Assert.False(new GameObject("Rewards").AddComponent<RewardManager>().HasForcedReward);
    }

    [Fact]
    public void NoAdsPurchaseFromAPayingStoreHidesTheButtonAndStopsAds()
    {
        StoreManager store = null;
        AdvertisementTracker tracker = null;
        Button noAds = null;
        MessagePopup popup = null;
        Engine.BuildScene(() =>
        {
            store = new GameObject("StoreManager").AddComponent<StoreManager>();
            tracker = new GameObject("AdvertisementTracker").AddComponent<AdvertisementTracker>();
            noAds = new GameObject("NoAdsButton", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            noAds.interactable = false;
            GameObject blockImage = new GameObject("BlockImage", typeof(RectTransform), typeof(Image));
            blockImage.SetActive(false);
            popup = new GameObject("MessagePopup", typeof(RectTransform), typeof(Image), typeof(TweenAnimationAnchorTranslation), typeof(MessagePopup)).GetComponent<MessagePopup>();
            popup.gameObject.SetActive(false);
            GameObject label = new GameObject("Label", typeof(RectTransform), typeof(Text));
            label.transform.SetParent(popup.transform, false);
            Scenes.Set(popup, "Label", label.GetComponent<Text>());
            Scenes.Set(popup, "TweenAnimationAnchorTranslation", popup.GetComponent<TweenAnimationAnchorTranslation>());
            StartMenuIAP iap = new GameObject("StartMenuIAP").AddComponent<StartMenuIAP>();
            Scenes.Set(iap, "NoAdsButton", noAds);
            Scenes.Set(iap, "StoreManager", store);
            Scenes.Set(iap, "MessagePopup", popup);
            Scenes.Set(iap, "AdvertisementTracker", tracker);
            Scenes.Set(iap, "BlockImage", blockImage);
        });
        // The button becomes interactable once the store finishes starting; up to 10 frames are
        // allowed.
        for (int i = 0; i < 10 && !noAds.interactable; i++)
        {
            Engine.Frame();
        }
        Assert.True(noAds.interactable);

        // A paying store replaces the one started by the scene and offers the no-ads product.
        ServicesTests.PayingStore paying = new ServicesTests.PayingStore { Listener = store, products = new ProductCollection(new[] { store.GetProductById("no.ads") }) };
        store.OnInitialized(paying, paying);
        noAds.onClick.Invoke();
        // Three frames let the purchase callback scheduled by the paying store and the popup run.
        Frames(3);

        Assert.Equal("Advertisements have been removed!", popup.GetComponentInChildren<Text>().text);
        Assert.False(noAds.gameObject.activeSelf);
        Assert.True(tracker.HasNoAdvertisementIAPBought());
    }

    [Fact]
    public void PublicCallsThatNothingInTheGameCallsWork()
    {
        Texture2D texture = new Texture2D(3, 2);
        Color[][] rows = { new[] { Color.white, Color.blue, Color.clear }, new[] { Color.black, new Color(1, 0, 0), new Color(0, 1, 0) } };
        for (int i = 0; i < 6; i++)
        {
            // x is i mod 3 and y is i div 3; for example, i 4 sets (1, 1) to red, so each array
            // row becomes one row of pixels.
            texture.SetPixel(i % 3, i / 3, rows[i / 3][i % 3]);
        }
        ColorSwatches.LoadSwatches(texture);
        for (int i = 0; i < 10; i++)
        {
            // Each pick must equal one whole row, in order.
            Color[] picked = ColorSwatches.RandomColors;
            Assert.Contains(rows, row => row.SequenceEqual(picked));
        }

        string id = AchievementManager.GetId(AchievementManager.AchievementType.Points250);
        PlayGamesPlatform.RegisterAchievement(id);
        // Printed captures the console, so the test reads the achievements list that the UI call
        // writes.
        string output = ServicesTests.Printed(GameCenterConnection.OpenAchievementsUI);
        Assert.StartsWith("[Play Games] achievements:", output);
        Assert.Contains(id + ":", output);

        StoreManager store = new GameObject("Store").AddComponent<StoreManager>();
        store.Initialize(new[] { new StoreManager.ProductDefinition { Id = "no.ads", ProductType = ProductType.NonConsumable, StoreIds = new IDs() } });
        Engine.Frame();
        bool? restored = null;
        // Restoring reports success but buys nothing, so the product stays unpurchased.
        store.RestorePurchases(success => restored = success);
        Frames(2);
        Assert.True(restored);
        Assert.False(store.HasPurchasedProduct("no.ads"));
    }

    [Fact]
    public void LeaderboardButtonRequiringConnectionWaitsForSignIn()
    {
        LeaderboardButton leaderboard = new GameObject("Leaderboard", typeof(RectTransform), typeof(LeaderboardButton)).GetComponent<LeaderboardButton>();
        leaderboard.RequireConnection = true;
        Button button = leaderboard.GetComponent<Button>();
        // The sign-in flag is static and an earlier test may have set it, so its value is recorded
        // first.
        bool signedInBefore = GameCenterConnection.IsAuthenticated;
        Engine.Frame();
        // Start disables it and asks to sign in; the answer comes a frame later, signed in before or not.
        Assert.False(button.interactable);
        Assert.Equal(signedInBefore, GameCenterConnection.IsAuthenticated);
        Engine.Frame();
        Assert.True(GameCenterConnection.IsAuthenticated);
        Assert.True(button.interactable);
    }
}
