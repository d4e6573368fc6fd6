/*
 * Plays the game end to end. The constructor sends Console output to a StringWriter, clears
 * PlayerPrefs, sets the time scale to 1, makes the store refuse payment and then calls
 * Example.start, so each test opens on a fresh round whose start-up printing is captured. Tests
 * drive the round with Example.run commands such as tap, land N, wait S, fall, bottom and click
 * followed by a button method. They read the results from the GameController, ScoreManager,
 * Player, SoundsManager and AdRemover singletons and from the printed text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs, played through the example's own scene and commands.
public class JobTests
{
    /// <summary>
    /// Holds everything written to Console once the constructor redirects it; xUnit builds a new
    /// JobTests for each test, so each test gets its own buffer.
    /// </summary>
    StringWriter output = new StringWriter();

    public JobTests()
    {
        // Redirected before Example.start so the scene's start-up lines, such as the banner
        // message checked in the first test, land in the buffer.
        Console.SetOut(output);
        // PlayerPrefs is static process state, so keys such as ADSREMOVED, AudioStatus and
        // shouldShowRateUs would otherwise carry over from earlier tests.
        PlayerPrefs.DeleteAll();
        // Time.timeScale is static and a fall sets it to 0, so it is put back before each round.
        Time.timeScale = 1;
        // The purchase test turns paying on, so it is reset here to the refusing store the other
        // tests expect.
        UnityPurchasing.setStorePays(false);
        Example.start();
    }

    // What the stand-ins and the game printed since the last call.
    string printed()
    {
        string text = output.ToString();
        // Clearing the builder makes the next call return only newer output.
        output.GetStringBuilder().Clear();
        return text;
    }

    static void land(int platform, bool quick)
    {
        // previousTime is set to the current epoch second for a quick landing, or two seconds back
        // for a slow one. The tap puts the ball in the air first, because a landing from rest
        // scores nothing.
        SoundsManager.instance.previousTime = Epoch.Current() - (quick ? 0 : 2);
        Example.run("tap");
        Example.run("land " + platform);
    }

    /// <summary>
    /// Active flags of the four UI panels; the tests expect index 0 while waiting, 1 while playing,
    /// 2 after a fall and 3 at game over.
    /// </summary>
    static bool[] panelsShown() => GameController.instance.uiPanels.Select(p => p.activeSelf).ToArray();
    /// <summary>
    /// The player's second child, which the multiplier test expects on at a multiplier of 4 and off
    /// again once the multiplier resets.
    /// </summary>
    static GameObject stars() => Player.instance.transform.GetChild(1).gameObject;
    /// <summary>
    /// Height of the parent that holds every platform; it sinks during play.
    /// </summary>
    static float stackY() => GameController.instance.obstacleParent.transform.position.y;

    [Fact]
    public void sceneLoadStartsARoundOfColouredPlatforms()
    {
        GameController game = GameController.instance;
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("waitingToStart", game.state);
        Assert.Equal(new[] { true, false, false, false }, panelsShown());
        var platforms = Example.platforms();
        Assert.Equal(6, platforms.Count);
        for (int i = 0; i < platforms.Count; i++)
        {
            // Platforms stand 1.11 apart starting 1.11 up: index 0 at 1.11, index 5 at 6.66,
            // compared to 4 places.
            Assert.Equal(1.11f * (i + 1), platforms[i].transform.position.y, 4);
            Assert.Same(game.obstacleParent.transform, platforms[i].transform.parent);
            // Colours cycle through colorArray starting at index 1: i = 0 gives colorArray[1], i =
            // 1 gives [2], i = 2 gives [0].
            Assert.Equal(game.colorArray[(i + 1) % 3], platforms[i].GetComponentInChildren<Renderer>().material.color);
            Assert.Single(platforms[i].transform.Cast<Transform>(), t => t.tag == "childObstacles" && t.gameObject.activeSelf);
        }
        Assert.Equal("best_scores", LeaderboardIds.staticLeaderboardId);
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("Ads: banner shown", printed());

        // A second GameController gets its object destroyed and the first stays the singleton. The
        // test uses == rather than Assert.Null because in Unity a destroyed object equals null
        // only through its overloaded ==.
        GameObject duplicate = new GameObject();
        duplicate.AddComponent<GameController>();
        Assert.True(duplicate == null);
        Assert.Same(game, GameController.instance);
    }

    [Fact]
    public void firstTapStartsPlayAndTapsThrowTheRestingBall()
    {
        // The first tap starts play, swapping the start panel for the playing one, and throws the
        // ball upward with physics on.
        Example.run("tap");
        Assert.Equal("playing", GameController.instance.state);
        Assert.Equal(new[] { false, true, false, false }, panelsShown());
        Assert.Equal("inTheAir", Player.instance.playerState);
        Rigidbody body = Player.instance.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Assert.True(body.velocity.y > 0);

        // A landing makes the body kinematic; the next tap frees it and throws it again.
        Example.run("land 1");
        Assert.True(body.isKinematic);
        Example.run("tap");
        Assert.Equal("inTheAir", Player.instance.playerState);
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void landingScoresStopsThePlatformAndSinksTheStack()
    {
        GameObject platform = Example.platforms()[0];
        land(1, false);
        ScoreManager score = ScoreManager.instance;
        Assert.Equal(1, score.score);
        Assert.Equal("1", score.scoreLabel.text);
        Assert.Equal("x1", score.multiplierLabel.text);
        Assert.Equal(platform.GetComponentInChildren<Renderer>().material.color, score.scoreLabel.color);
        // A slow first landing plays at the base pitch 1.
        Assert.Contains("Sound: landed pitch 1 ", printed());
        // Landing switches on the second child of the platform's first child; the bottom test
        // expects it off again after the platform is recycled.
        Assert.True(platform.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.Equal("onGround", Player.instance.playerState);
        Assert.True(Player.instance.GetComponent<Rigidbody>().isKinematic);

        // A platform stops turning once it is landed on, so its angle holds through half a second.
        float turned = platform.transform.eulerAngles.y;
        Example.run("wait 0.5");
        Assert.Equal(turned, platform.transform.eulerAngles.y);
        // 0.6 from the landing and 0.4 a second from the sinking stack.
        Assert.Equal(-0.8f, stackY(), 2);
    }

    [Fact]
    public void quickLandingsRaiseMultiplierAndPitchSlowOnesResetThem()
    {
        ScoreManager score = ScoreManager.instance;
        SoundsManager sounds = SoundsManager.instance;
        land(1, true);
        // While the score is 3 or less the raised multiplier is reset, but not the pitch.
        Assert.Equal(1, score.multiplier);
        // One quick landing raises the pitch from 1 to 1.1, and the sound line prints it that way.
        Assert.Equal(1.1f, sounds.landedSoundCurrentPitch, 4);
        Assert.Contains("pitch 1.1 ", printed());

        // From 10 the quick landings add 2 (12) and 3 (15), then 4 (19) with the stars shown; the
        // slow landing resets the multiplier to 1 and adds 1 (20).
        score.score = 10;
        land(2, true);
        land(3, true);
        Assert.Equal(3, score.multiplier);
        Assert.Equal(15, score.score);
        Assert.False(stars().activeSelf);
        land(4, true);
        Assert.True(stars().activeSelf);
        Assert.Equal("x4", score.multiplierLabel.text);
        Assert.Equal(19, score.score);

        // A slow landing resets the multiplier, the pitch and the stars together.
        land(5, false);
        Assert.Equal(1, score.multiplier);
        Assert.Equal(1, sounds.landedSoundCurrentPitch);
        Assert.False(stars().activeSelf);
        Assert.Equal(20, score.score);
    }

    [Fact]
    public void aPlatformTakesOneLandingPerEnableAndOnlyFromTheAir()
    {
        // No tap comes first, so the ball is not in the air and the landing scores nothing.
        Example.run("land 1");
        Assert.Equal(0, ScoreManager.instance.score);
        land(1, false);
        // A second landing on platform 1 without the platform being re-enabled adds nothing,
        // leaving the score at 1.
        land(1, false);
        Assert.Equal(1, ScoreManager.instance.score);
    }

    [Fact]
    public void stackSinksFasterAsTheScoreGrowsAndOnlyWhilePlaying()
    {
        // The round is still waiting to start, so a second passes without the stack moving.
        Example.run("wait 1");
        Assert.Equal(0, stackY());
        Example.run("tap");
        // Sinking speed steps with the score: 0.4 up to 50, 0.5 from 51 to 99, 0.6 at 100. Each
        // case waits one second at the new score before it measures the drop over the next second.
        foreach ((int score, float speed) in new[] { (0, 0.4f), (50, 0.4f), (51, 0.5f), (99, 0.5f), (100, 0.6f) })
        {
            ScoreManager.instance.score = score;
            Example.run("wait 1");
            float before = stackY();
            Example.run("wait 1");
            Assert.Equal(-speed, stackY() - before, 2);
        }

        // A stack off the centre keeps its x and z and sinks by speed times frame time alone.
        Transform stack = GameController.instance.obstacleParent.transform;
        // The score is still 100 from the loop, so one second gives 0 − 0.6 = −0.6 while x = 1 and
        // z = 2 stay put.
        stack.position = new Vector3(1, 0, 2);
        Example.run("wait 1");
        Assert.Equal(-0.6f, stackY(), 2);
        Assert.Equal((1f, 2f), (stack.position.x, stack.position.z));
    }

    [Fact]
    public void bottomDetectorRecyclesTheLowestPlatformToTheTopAndHidesTheBase()
    {
        // The landing marks platform 1 first, so the test can see the mark cleared once the
        // platform is recycled.
        land(1, false);
        var platforms = Example.platforms();
        GameObject lowest = platforms[0];
        float top = platforms[5].transform.position.y;
        Example.run("bottom");

        // The platform moves one 1.11 step above the former top and becomes the last in the list.
        Assert.Equal(top + 1.11f, lowest.transform.position.y, 4);
        Assert.Same(lowest, Example.platforms()[5]);
        // colorArray[1] continues the (i + 1) % 3 cycle for i = 6, the seventh position.
        Assert.Equal(GameController.instance.colorArray[1], lowest.GetComponentInChildren<Renderer>().material.color);
        Assert.Single(lowest.transform.Cast<Transform>(), t => t.tag == "childObstacles" && t.gameObject.activeSelf);
        Assert.False(lowest.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
        // Recycling sets the platform turning again and lets it score again: landing on it, now
        // numbered 6, brings the score to 2.
        float turned = lowest.transform.eulerAngles.y;
        Example.run("wait 0.1");
        Assert.NotEqual(turned, lowest.transform.eulerAngles.y);
        land(6, false);
        Assert.Equal(2, ScoreManager.instance.score);

        // The base object is hidden when it reaches the bottom detector.
        Example.run("bottom base");
        Assert.False(GameController.instance.baseObject.activeSelf);
    }

    [Fact]
    public void fallOffersOneMoreChanceThenGameOverReportsAndShowsTheScores()
    {
        land(1, false);
        // A fall pauses time and offers one more chance on panel 2; the printed call then throws
        // away the output so far.
        Example.run("fall");
        Assert.Equal(new[] { false, false, true, false }, panelsShown());
        Assert.Equal(0, Time.timeScale);
        printed();

        // Committing resumes time, ends the round and reports the score of 1 to the best_scores
        // board.
        Example.run("click CommitGameOver");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("gameOver", GameController.instance.state);
        Assert.Contains("Leaderboard: report 1 to 'best_scores'", printed());
        // The game-over panel and the interstitial appear between 0.9 and 1.1 seconds after the
        // commit.
        Example.run("wait 0.9");
        Assert.False(panelsShown()[3]);
        Example.run("wait 0.2");
        Assert.Equal(new[] { false, false, false, true }, panelsShown());
        Assert.Contains("Ads: interstitial shown", printed());
        GameController game = GameController.instance;
        // Diamonds 0, current score 1 and best 1 after one scored landing.
        Assert.Equal(new[] { "0", "1", "1" }, new[] { game.diamondsForGameOver.text, game.currentScoreForGameOver.text, game.highScoreForGameover.text });
    }

    [Fact]
    public void restartReloadsAFreshRoundAndTheTwentyFirstShowsRateUs()
    {
        GameController old = GameController.instance;
        land(1, false);
        // Set to 19, so the first restart raises the count to 20 and stays in GameScene, and the
        // second raises it to 21 and opens RateUsScene.
        PlayerPrefs.SetInt("shouldShowRateUs", 19);
        Example.run("click RestartGame");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // The reload builds a new controller with a fresh round: score 0 and six platforms.
        Assert.NotSame(old, GameController.instance);
        Assert.Equal("waitingToStart", GameController.instance.state);
        Assert.Equal(0, ScoreManager.instance.score);
        Assert.Equal(6, Example.platforms().Count);
        Assert.Equal(20, PlayerPrefs.GetInt("shouldShowRateUs"));

        Example.run("click RestartGame");
        Assert.Equal("RateUsScene", SceneManager.GetActiveScene().name);
        Assert.Equal(21, PlayerPrefs.GetInt("shouldShowRateUs"));
    }

    [Fact]
    public void shopButtonLoadsTheShopScene()
    {
        Example.run("click loadShopScene");
        Assert.Equal("ShopScene", SceneManager.GetActiveScene().name);
        // Leaving GameScene destroys its controller, so the singleton reads as null through
        // Unity's ==.
        Assert.True(GameController.instance == null);
    }

    [Fact]
    public void soundButtonFlipsTheSavedStateWhichEachEnableAppliesAndSettingsOpenAndClose()
    {
        // The first MuteScript found; it starts with the on sprite.
        MuteScript mute = UnityEngine.Object.FindObjectsOfType<MuteScript>()[0];
        Assert.Same(mute.imageOnSprite, mute.muteButtonImage.sprite);
        // The button flips the saved AudioStatus to OFF, swaps in the off sprite and mutes the
        // listener.
        Example.run("click audioONOFF");
        Assert.Equal("OFF", PlayerPrefs.GetString("AudioStatus"));
        Assert.Same(mute.imageOffSprite, mute.muteButtonImage.sprite);
        Assert.Equal(0, AudioListener.volume);

        // Disabling and re-enabling the object applies the saved OFF again, overriding the volume
        // set by hand.
        AudioListener.volume = 1;
        mute.gameObject.SetActive(false);
        mute.gameObject.SetActive(true);
        Assert.Equal(0, AudioListener.volume);
        Example.run("click audioONOFF");
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(mute.imageOnSprite, mute.muteButtonImage.sprite);

        Example.run("click showSettingsPanel");
        Assert.True(mute.settingsPanel.activeSelf);
        Example.run("click hideSettingsPanel");
        Assert.False(mute.settingsPanel.activeSelf);
    }

    [Fact]
    public void removeAdsStaysUnpaidUntilATestMakesTheStorePay()
    {
        // While the store refuses payment the purchase fails, and a product with another id
        // changes nothing either.
        Example.run("click BuyNonConsumable");
        Assert.Contains("OnPurchaseFailed", printed());
        AdRemover.instance.ProcessPurchase(new PurchaseEventArgs(new Product("another")));
        Assert.Equal(0, PlayerPrefs.GetInt("ADSREMOVED"));

        // Once the store pays, buying saves ADSREMOVED as 1 and hides the banner.
        UnityPurchasing.setStorePays(true);
        Example.run("click BuyNonConsumable");
        Assert.Equal(1, PlayerPrefs.GetInt("ADSREMOVED"));
        Assert.Contains("Ads: banner hidden", printed());

        // The store is initialised once; with ads removed there is no banner nor interstitial.
        Example.run("click RestartGame");
        Example.run("click CommitGameOver");
        // Waiting 1.1 seconds passes the moment the game-over panel and its interstitial would
        // appear.
        Example.run("wait 1.1");
        string after = printed();
        Assert.DoesNotContain("Store: initialised", after);
        Assert.DoesNotContain("Ads:", after);
    }

    [Fact]
    public void restoreRunsOnlyOnApplePlatformsAndMoreOpensTheDeveloperPage()
    {
        // Application.platform is shared static state, so the machine's own value is put back
        // after the iPhone case.
        RuntimePlatform machine = Application.platform;
        Application.platform = RuntimePlatform.Android;
        // Android refuses the restore. iPhone runs it and reports continuing True, yet ADSREMOVED
        // stays 0.
        Example.run("click RestorePurchases");
        Assert.Contains("Not supported on this platform", printed());
        Application.platform = RuntimePlatform.IPhonePlayer;
        Example.run("click RestorePurchases");
        Application.platform = machine;
        Assert.Contains("RestorePurchases continuing: True", printed());
        Assert.Equal(0, PlayerPrefs.GetInt("ADSREMOVED"));

        // The More button opens the developer's store page.
        Example.run("click MoreClick");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer", printed());
    }
}
