/*
 * Checks whole play sessions end to end, each starting a fresh GameRun and asserting on the text
 * its commands print. Most tests chain waits, clicks and taps into one Send and then read labels,
 * positions or status-line values; some let Dodge raise the score first. Tests of saved state
 * dispose the first process and start a second one on the same Data folder.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// One whole run a job (shared/JOBS.md), each from the start in its own process, with seed 1.
public class JobTests
{
    private static string SpriteColor(string output, string name)
    {
        // The name goes into the pattern unescaped and is anchored at a line start with Multiline,
        // so it only matches an object printed at the top of a path; the capture is the whole
        // RGBA(...) text.
        return Regex.Match(output, "^" + name + " \\(.*color=(RGBA\\([^)]*\\))", RegexOptions.Multiline).Groups[1].Value;
    }

    // Plays rounds without moving until the end menu offers the rewarded video (seeds 1 and 5: the third round).
    private static void PlayUntilOffer(GameRun run)
    {
        // Each round played without moving ends within a 12-second wait, and Retry starts the next
        // one.
        run.Send("wait 2", "click Play", "wait 12", "click Retry", "wait 12", "click Retry", "wait 12");
    }

    [Fact]
    public void J1_StartShowsTheStoredHighScore()
    {
        using GameRun run = new GameRun();
        string output = run.Send("wait 2", "show StartMenu");
        // A fresh data folder holds no saved score, so the label shows 0.
        Assert.Equal("HighScore: 0", GameRun.Text(output, "HighScoreLabel"));
        Assert.Contains("StartMenu/FootPanel/PlayButton", output);
    }

    [Fact]
    public void J2_TapsMoveOneLaneWithinTheEdgesAndEachRowPassedAddsFive()
    {
        using GameRun run = new GameRun();
        string walls = run.Send("wait 2", "click Play", "wait 1.2", "show WallManager/WallSection");
        // Three left taps from the middle lane stop at x -2, one lane over, so the edge holds; a
        // single right tap then moves exactly one lane of two units.
        Assert.Equal(-2.0f, GameRun.X(run.Send("tap left", "tap left", "tap left", "wait 0.2", "show Player/Part0"), "Player/Part0"));
        Assert.Equal(0.0f, GameRun.X(run.Send("tap right", "wait 0.2", "show Player/Part0"), "Player/Part0"));
        Assert.Equal(2.0f, GameRun.X(run.Send("tap right", "tap right", "wait 0.2", "show Player/Part0"), "Player/Part0"));
        Assert.Matches("WallSection[0-2]\\(Clone\\)/WallPiece", walls);
        Assert.True(run.Dodge(10) >= 10);
        int score = int.Parse(GameRun.Text(run.Send("wait 0.3", "show ScoreLabel"), "ScoreLabel"));
        // Each passed row adds five, so any score read here must be a multiple of five.
        Assert.Equal(0, score % 5);
    }

    [Fact]
    public void J3_J10_AHitWithALifeLeftBreaksTheWallThenTheRoundEnds()
    {
        using GameRun run = new GameRun(seed: 5);
        PlayUntilOffer(run);
        // Accepting the video and waiting seven seconds grants the lives shown in RewardLabel; the
        // next round then starts with a second life icon.
        Assert.Equal("+2 lives", GameRun.Text(run.Send("click Yes", "wait 7", "show RewardPanel"), "RewardLabel"));
        Assert.Contains("LifeContainer/Life1", run.Send("click Retry", "wait 1.5", "show LifeContainer"));
        bool broke = false, shook = false, slowed = false;
        // Polls a quarter second at a time, at most 100 times, and stops once the end menu's score
        // panel appears anywhere in the Log.
        for (int i = 0; i < 100 && !run.Log.ToString().Contains("Canvas/EndMenu/ScorePanel"); i++)
        {
            string output = run.Send("wait 0.25", "show Clone)", "show Main Camera", "show EndMenu/ScorePanel");
            // A Wall(Clone) at a line start is taken as a broken wall, a camera away from (0, 0,
            // -10) as shaking, and a time scale under 1 as slow motion; each only has to happen
            // once.
            broke |= output.Contains("\nWall(Clone)");
            shook |= !output.Contains("Main Camera (0.00, 0.00, -10.00)");
            slowed |= GameRun.Value(output, "Time.timeScale") < 1.0f;
        }
        Assert.True(broke && shook && slowed);
        string end = run.Send("show LifeContainer", "show EndMenu");
        // By the end the spare life is used up and time runs at normal speed again.
        Assert.DoesNotContain("Life0", end);
        Assert.Equal(1.0f, GameRun.Value(end, "Time.timeScale"));
    }

    [Fact]
    public void J4_TheSwatchFadesAt30PointsAndBackAtGameOver()
    {
        using GameRun run = new GameRun();
        string blue = SpriteColor(run.Send("wait 2", "show Background"), "Background");
        Assert.Equal("RGBA(0.100, 0.200, 0.400, 1.000)", blue);
        run.Send("click Play");
        Assert.True(run.Dodge(45) >= 45);
        // By 45 points the 30-point threshold has passed, so the background color must have
        // changed.
        Assert.NotEqual(blue, SpriteColor(run.Send("show Background"), "Background"));
        // Twenty seconds without moving let the round end, and the color returns to the starting
        // blue.
        Assert.Equal(blue, SpriteColor(run.Send("wait 20", "show Background"), "Background"));
    }

    [Fact]
    public void J5_MenuAndGameVolumesCrossFade()
    {
        using GameRun run = new GameRun();
        string menu = run.Send("wait 2");
        run.Send("click Play");
        run.Dodge(15);
        string game = run.Send("wait 0.1");
        string over = run.Send("wait 12");
        // Each Send ends with the status line, so these read the two mixer volumes in dB at the
        // menu, mid-round and after the round: 0 and -80 swap places each time.
        Assert.Equal(new[] { 0.0f, -80.0f }, new[] { GameRun.Value(menu, "MenuVol"), GameRun.Value(menu, "GameVol") });
        Assert.Equal(new[] { -80.0f, 0.0f }, new[] { GameRun.Value(game, "MenuVol"), GameRun.Value(game, "GameVol") });
        Assert.Equal(new[] { 0.0f, -80.0f }, new[] { GameRun.Value(over, "MenuVol"), GameRun.Value(over, "GameVol") });
    }

    [Fact]
    public void J6_TheSoundToggleMutesAndRestores()
    {
        using GameRun run = new GameRun();
        // The same button name is clicked twice: the first click sets the listener volume to 0 and
        // the second sets it back to 1.
        Assert.Equal(0.0f, GameRun.Value(run.Send("wait 2", "click Sound off"), "AudioListener.volume"));
        Assert.Equal(1.0f, GameRun.Value(run.Send("click Sound off"), "AudioListener.volume"));
    }

    [Fact]
    public void J7_J13_TheBestScoreIsSavedPostedAndShownAtTheNextStart()
    {
        int score;
        string data;
        using (GameRun run = new GameRun())
        {
            data = run.Data;
            run.Send("wait 2", "click Play");
            // 250 points reach the first points achievement but not the 500 one; both are checked
            // in the whole run's Log.
            Assert.True(run.Dodge(250) >= 250);
            string end = run.Send("wait 40", "show EndMenu/ScorePanel");
            score = int.Parse(GameRun.Text(end, "HighscoreLabel0"));
            Assert.Equal("New HighScore!", GameRun.Text(end, "Label0"));
            Assert.Contains("[Play Games] achievement ACHIEVEMENT_ID_POINTS_250: 100%", run.Log.ToString());
            Assert.DoesNotContain("ACHIEVEMENT_ID_POINTS_500", run.Log.ToString());
        }
        // The saved file must not contain the score as plain digits.
        Assert.DoesNotContain(score.ToString(), File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
        using (GameRun run = new GameRun(data: data))
        {
            Assert.Equal("HighScore: " + score, GameRun.Text(run.Send("wait 2", "show HighScoreLabel"), "HighScoreLabel"));
            // Carriage returns are removed so the expected newline matches on any platform.
            Assert.Contains("[Play Games] leaderboard LEADERBOARD_ID:\n  Player: " + score, run.Send("click Leaderboard", "wait 0.2").Replace("\r", ""));
        }
    }

    [Fact]
    public void J8_RetryStartsANewRoundAtZeroWithFreshWalls()
    {
        using GameRun run = new GameRun();
        run.Send("wait 2", "click Play");
        run.Dodge(10);
        // Fifteen seconds end the round started by Dodge, then Retry starts a new one.
        string retry = run.Send("wait 15", "click Retry", "wait 0.3", "show ScoreLabel", "show WallManager/WallSection");
        Assert.Equal("0", GameRun.Text(retry, "ScoreLabel"));
        Assert.DoesNotContain("Canvas/EndMenu (", run.Send("wait 0.3", "show Canvas/EndMenu"));
        foreach (Match section in Regex.Matches(retry, "WallSection[0-2]\\(Clone\\) \\(-?[0-9.]+, (-?[0-9.]+),"))
        {
            // Every wall section after a retry sits above y 5, so none is left near the player
            // from the old round.
            Assert.True(float.Parse(section.Groups[1].Value) > 5.0f);
        }
    }

    [Fact]
    public void J9_MenuShowsAnInterstitialThenTheStartMenu()
    {
        using GameRun run = new GameRun();
        string output = run.Send("wait 2", "click Play", "wait 12", "click Menu", "wait 1.5", "show StartMenu");
        Assert.Contains("[Chartboost] showing interstitial", output);
        Assert.Contains("Canvas/StartMenu/FootPanel/PlayButton", output);
        Assert.Equal(1.0f, GameRun.Value(output, "AudioListener.volume"));
    }

    [Fact]
    public void J10_TheRewardIsSavedAndAppliedInTheNextRoundAfterARestart()
    {
        string data;
        using (GameRun run = new GameRun())
        {
            data = run.Data;
            PlayUntilOffer(run);
            // The first process ends after the video completes; the second, on the same folder,
            // must apply the saved reward in its first round.
            Assert.Contains("didCompleteRewardedVideo", run.Send("click Yes", "wait 7"));
        }
        using (GameRun run = new GameRun(data: data))
        {
            string output = run.Send("wait 2", "click Play", "wait 2.5", "show RewardView", "show LifeContainer");
            Assert.Contains("GameCanvas/RewardView/VelocityIcon(Clone)", output);
        }
    }

    [Fact]
    public void J10_NoShowsTheNormalEndPanel()
    {
        using GameRun run = new GameRun();
        PlayUntilOffer(run);
        string output = run.Send("click No", "wait 1.5", "show EndMenu");
        Assert.DoesNotContain("ShadowAdvertisement", output);
        Assert.Contains("EndMenu/ButtonPanel/RetryButton", output);
    }

    [Fact]
    public void J11_ShareWritesAJpegAndHandsTheScoreTextOn()
    {
        using GameRun run = new GameRun();
        string output = run.Send("wait 2", "click Play", "wait 12", "click Share", "wait 1", "show SharePanel", "click Other", "click Facebook");
        byte[] image = File.ReadAllBytes(Path.Combine(run.Data, "shareImage.jpg"));
        // A JPEG file starts with the bytes FF D8.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, image[..2]);
        Assert.Contains("EndMenu/SharePanel/OtherShareButton", output);
        Assert.Contains("[Share] text \"I got a new highscore of 0 points in #tapanddodge.", output);
        Assert.Contains("[Facebook] sharing link http://studio.example/", output);
        Assert.Contains("ShareLink success!", output);
        // The second part turns networking off and shares again, which must show the no-network
        // panel instead.
        Assert.Contains("EndMenu/NoNetworkPanel", run.Send("tap left", "wait 1", "network off", "click Share", "wait 1", "show NoNetworkPanel"));
    }

    [Fact]
    public void J12_EscapeWarnsThenGoesToTheMenuOrCloses()
    {
        using GameRun run = new GameRun();
        string warning = run.Send("wait 2", "click Play", "wait 1", "key Escape", "show WarningPanel");
        Assert.Equal("PRESS AGAIN TO GO TO MENU", GameRun.Text(warning, "WarningPanel/Label"));
        Assert.Contains("Canvas/StartMenu/FootPanel/PlayButton", run.Send("key Escape", "wait 1.5", "show StartMenu"));
        // After waiting on the start menu, Escape warns about closing instead, and a second press
        // quits.
        run.Send("wait 3");
        Assert.Equal("PRESS AGAIN TO CLOSE", GameRun.Text(run.Send("key Escape", "show WarningPanel"), "WarningPanel/Label"));
        Assert.Contains("Application.Quit", run.Send("key Escape"));
    }

    [Fact]
    public void J12_EscapeOnTheEndMenuGoesToTheMenu()
    {
        using GameRun run = new GameRun();
        string warning = run.Send("wait 2", "click Play", "wait 12", "key Escape", "show WarningPanel");
        Assert.Equal("PRESS AGAIN TO GO TO MENU", GameRun.Text(warning, "WarningPanel/Label"));
        string menu = run.Send("key Escape", "wait 1.5", "show Canvas");
        Assert.Contains("[Chartboost] showing interstitial", menu);
        Assert.Contains("Canvas/StartMenu/FootPanel/PlayButton", menu);
        Assert.DoesNotContain("Canvas/EndMenu (", menu);
    }

    [Fact]
    public void J14_TheUnpaidStoreFailsTheNoAdsPurchase()
    {
        using GameRun run = new GameRun();
        string output = run.Send("wait 2", "click No Ads", "wait 1", "show MessagePopup", "show BlockImage");
        // The doubled backslash expects a literal backslash followed by n in the printed label
        // text.
        Assert.Equal("Failed to buy the no ads product,\\nplease try again!", GameRun.Text(output, "MessagePopup/Label"));
        Assert.Contains("Canvas/BlockImage", output);
        // A tap closes both the popup and the blocking image, and the No Ads button stays.
        string closed = run.Send("tap left", "wait 1", "show Canvas");
        Assert.DoesNotContain("MessagePopup", closed);
        Assert.DoesNotContain("BlockImage", closed);
        Assert.Contains("FootPanel/NoAdsButton", closed);
    }

    [Fact]
    public void J15_TheCoinStoreListsProductsAndShowsTheOutcome()
    {
        using GameRun run = new GameRun("tools");
        string store = run.Send("click Store", "wait 1", "show Storage");
        Assert.Equal(10, Regex.Matches(store, "Storage/ProductButton\\(Clone\\) ").Count);
        // Leaving and reopening the store must still show the storage panel.
        Assert.Contains("Canvas/StoreMenu/Storage (", run.Send("click Back", "click Store", "wait 1", "show Storage"));
        Assert.Equal("$4.99", GameRun.Text(store, "PriceLabel"));
        string title = GameRun.Text(store, "TitleLabel");
        string bought = run.Send("click " + title, "wait 1", "show MessagePanel");
        Assert.Contains("[Analytics] product button clicked", bought);
        Assert.Equal("Failed!", GameRun.Text(bought, "MessagePanel/TitleLabel"));
        Assert.Equal("Accept", GameRun.Text(bought, "MessageButton(Clone)/Label"));
        Assert.DoesNotContain("Canvas/MessagePanel (", run.Send("click Accept", "wait 0.5", "show MessagePanel"));
        string again = run.Send("click " + title, "wait 1", "show MessagePanel");
        // Buying a second time must show exactly one message button, so the panel opened earlier
        // leaves no extra button behind.
        Assert.Single(Regex.Matches(again, "Buttons/MessageButton\\(Clone\\) "));
    }

    [Fact]
    public void J16_EditedCurvesAreSavedAndReadAtTheNextStart()
    {
        string data;
        using (GameRun run = new GameRun("tools"))
        {
            data = run.Data;
            // Before a key is selected, the time field rejects typing.
            Assert.Contains("TimeInput is not interactable", run.Send("type TimeInput 0.5"));
            // Selects key 1 of curve 0, whose time reads 1.
            string selected = run.Send("select 0 1", "show EditKeyPanel");
            Assert.Equal("Speed Difficulty Curve", GameRun.Text(selected, "CurveLabel"));
            Assert.Equal("1", GameRun.Text(selected, "TimeInput"));
            run.Send("type ValueInput 0.25", "click Save");
        }
        using (GameRun run = new GameRun("tools", data))
        {
            // A second process on the same folder reads back the saved value.
            Assert.Equal("0.25", GameRun.Text(run.Send("select 0 1", "show EditKeyPanel"), "ValueInput"));
        }
    }

    [Fact]
    public void J17_J19_ToolsSceneShareAndFacebookMenus()
    {
        using GameRun run = new GameRun("tools");
        string output = run.Send("click Share", "wait 0.2", "click Refresh Access Token", "click Get App Link", "wait 0.2");
        Assert.Matches("\\[Share\\] text \"Test\", image .*shareImage.jpg \\([0-9]+ bytes\\)", output);
        // (?s) lets .* span lines. The pattern fixes the order: an error result after refreshing
        // the token, then a result starting with a brace after asking for the app link.
        Assert.Matches("(?s)> click Refresh Access Token\n\\[Facebook\\] result: error: .*> click Get App Link\n\\[Facebook\\] result: \\{", output.Replace("\r", ""));
    }

    [Fact]
    public void J18_TheTestSceneCountsDownThenEndsTheRound()
    {
        using GameRun run = new GameRun("test");
        // Half a second in, the countdown shows below one; it reaches 0 within another second and
        // ends the round, and Retry starts it again.
        Assert.StartsWith("0.", GameRun.Text(run.Send("wait 0.5", "show TestLabel"), "TestLabel"));
        string end = run.Send("wait 1", "show TestLabel", "show Canvas/EndMenu");
        Assert.Equal("0", GameRun.Text(end, "TestLabel"));
        Assert.Contains("Canvas/EndMenu (", end);
        Assert.StartsWith("0.", GameRun.Text(run.Send("wait 1", "click Retry", "wait 0.5", "show TestLabel"), "TestLabel"));
    }
}
