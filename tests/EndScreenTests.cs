/*
 * Drives the minigame end screen through a scene host. Each test starts a scene and hands
 * EndScreenScenes.Finish an experience type, starting experience, score, coins and a source scene.
 * It then advances frames and reads back the end screen's labels, gauge fill, button and panel
 * positions, saved prefs and the next loaded scene. GemSystem, CoinSystem, InAppShop.freemode and
 * GoogleMobileAdsDemoScript.TestVideoFills are static and outlive a test, as do PlayerPrefs, so
 * every test that flips a flag resets it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using T = AccessData.typeEXP;

public class EndScreenTests
{
    /// <summary>
    /// Default end scene; several tests also expect the plain "minigame_endscene" to forward here
    /// while freemode is on.
    /// </summary>
    const string Free = "Free Ver minigame_endscene";

    // The minigame ends (duck 3, training swim4 from town 2) and the end screen plays its first frame.
    static minigame_endscene Run(T t, float start, float score, float coins = 0, string scene = Free)
    {
        // Gems in pocket are static, so they are cleared here to keep one test's gems out of the
        // next.
        Game.Start(scene);
        GemSystem.gemInPocket = 0;
        EndScreenScenes.Finish(t, start, score, coins, "swim4", "2");
        // One frame lets the end screen run its first update before its component is handed back.
        Host.Frame();
        return EndScreenScenes.End;
    }

    /// <summary>
    /// Tests read these positions to see where a panel or button sits: Vector2.zero for shown, far
    /// values such as y 4500, y 8000 or x -2000 for parked off screen.
    /// </summary>
    static Vector2 At(string name) { return EndScreenScenes.At(name); }

    [Fact]
    public void GaugeRunsThroughEachLevelGainedThenShowsButtonsAndDepositsCoins()
    {
        // Worked case: 30 starting experience plus a score of 200 gives the 230 checked below,
        // while the first frame still shows level 1.
        minigame_endscene e = Run(T.expRun, 30, 200, 12);
        Assert.Equal("RUN: LV 1", e.texttype.text);
        Assert.Equal("200", e.score.text);
        Assert.Equal("12", e.coin.text);
        // The 12 coins go into the saved "coin" pref at once and the pocket counter drops to zero.
        Assert.Equal(12f, PlayerPrefs.GetFloat("coin"));
        Assert.Equal(0f, CoinSystem.coinInPocket);
        Assert.Equal(230f, AccessData.getExp(T.expRun));
        Assert.Equal(4500f, At("B Retry").y);

        var shown = new List<string>();
        // Records the label every frame while "Button" exists, capped at 300 frames so a gauge
        // that never finishes fails instead of looping forever.
        for (int i = 0; i < 300 && GameObject.Find("Button") != null; i++) { Host.Frame(); shown.Add(e.texttype.text); }
        Host.Frame();
        // Distinct keeps first-seen order, so this also proves the levels were shown one by one in
        // rising order.
        Assert.Equal(new[] { "RUN: LV 1", "RUN: LV 2", "RUN: LV 3" }, shown.Distinct());
        Assert.Equal(80f / 151f, e.gage.fillAmount, 4);
        Assert.Equal(new Vector2(-170, -17), At("B Retry"));
        Assert.Equal(new Vector2(170, -17), At("B Menu"));
    }

    [Fact]
    public void SkipShowsTheEndAtOnce()
    {
        // Starting at 100 the label already reads level 2; skip must land on the final level and
        // fill at once, and the next frame removes "Button" and brings the buttons in.
        minigame_endscene e = Run(T.expSwim, 100, 75);
        Assert.Equal("SWIM: LV 2", e.texttype.text);
        e.skip();
        Assert.Equal("SWIM: LV 3", e.texttype.text);
        Assert.Equal(25f / 151f, e.gage.fillAmount, 4);
        Host.Frame();
        Assert.Null(GameObject.Find("Button"));
        Assert.Equal(-17f, At("B Retry").y);
        Assert.Equal("SWIM: LV 3", e.texttype.text);
    }

    [Fact]
    public void LevelCapNoticeShowsUntilCapokUnlessSinglePlayerModeEnded()
    {
        // Starting at the level-99 experience adds nothing: expadd stays false, the score label
        // reads "0" and the cap notice stays at zero until capok parks it at y 8000.
        float cap = AccessData.LevelToExp(99);
        minigame_endscene e = Run(T.expFly, cap, 500, 7);
        Assert.False(selecttrain.expadd);
        Assert.Equal(cap, AccessData.getExp(T.expFly));
        Assert.Equal(Vector2.zero, At("Reaching Level Cap"));
        Assert.Equal("FLY: LV 99", e.texttype.text);
        Assert.Equal("0", e.score.text);
        Host.Frames(5);
        Assert.Equal(Vector2.zero, At("Reaching Level Cap"));
        e.capok();
        Assert.Equal(8000f, At("Reaching Level Cap").y);

        // a gain past the cap stops at it and still counts as added
        Run(T.expFly, cap - 10, 500);
        Assert.True(selecttrain.expadd);
        Assert.Equal(cap, AccessData.getExp(T.expFly));
        Assert.Equal(99, AccessData.ExptoLevel(cap + 1000));
        Assert.Equal(8000f, At("Reaching Level Cap").y);

        // the town saves EndSinglePlayerMode "yes" once single player mode has ended
        Game.Start(Free);
        // The pref is written after Game.Start but before Finish, so the screen reads it on its
        // first frame and keeps the notice away even at the cap.
        PlayerPrefs.SetString("EndSinglePlayerMode", "yes");
        EndScreenScenes.Finish(T.expFly, cap, 500, 0);
        Host.Frame();
        Assert.Equal(8000f, At("Reaching Level Cap").y);
    }

    [Fact]
    public void MenuLoadsTheTownsMinigameSelect()
    {
        // The menu button picks the select scene by version: free scenes go to the free select,
        // and with freemode off the plain select loads.
        Run(T.expJump, 0, 10).town();
        Host.Frame();
        Assert.Equal("Free Ver selectminigame2", Application.loadedLevelName);
        Assert.True(selecttrain.expadd);

        // freemode is static and the other tests expect it on, so it is switched off only inside
        // try and restored in finally.
        InAppShop.freemode = false;
        try
        {
            Run(T.expFly, AccessData.LevelToExp(99), 1, 0, "minigame_endscene").town();
            Host.Frame();
            Assert.Equal("selectminigame2", Application.loadedLevelName);
        }
        finally { InAppShop.freemode = true; }
    }

    [Fact]
    public void RetryCostsThreeGemsAndWithTooFewOpensGetFreeGems()
    {
        Game.Start(Free);
        PlayerPrefs.SetFloat("gem", 5);
        // With 5 gems, retry reloads "swim4" and charges 3, leaving 2.
        EndScreenScenes.Finish(T.expSwim, 0, 40, 0, "swim4");
        Host.Frame();
        EndScreenScenes.End.retry();
        Host.Frame();
        Assert.Equal("swim4", Application.loadedLevelName);
        Assert.Equal(2f, GemSystem.balance());

        minigame_endscene e = Run(T.expSwim, 40, 40);
        // With only 2 gems retry does not leave the end scene, charges nothing, and opens the "Get
        // Free Gems" dialog on its "Get Gems" panel.
        PlayerPrefs.SetFloat("gem", 2);
        e.retry();
        Host.Frame();
        Assert.Equal(Free, Application.loadedLevelName);
        Assert.Equal(2f, GemSystem.balance());
        Assert.Equal(Vector2.zero, At("Get Free Gems"));
        Assert.Equal("Get Gems", EndScreenScenes.Panel());

        InAppShop.freemode = false;
        try
        {
            // In the full version the same 2-gem retry still reloads the minigame and leaves the
            // balance at 2.
            e = Run(T.expSwim, 80, 40, 0, "minigame_endscene");
            PlayerPrefs.SetFloat("gem", 2);
            e.retry();
            Host.Frame();
            Assert.Equal("swim4", Application.loadedLevelName);
            Assert.Equal(2f, GemSystem.balance());
        }
        finally { InAppShop.freemode = true; }
    }

    [Fact]
    public void FreeGemsDialogShowsNoInternetOfflineAndNoFillOnlineAndCloses()
    {
        // With no gems, retry opens the free-gems dialog that the following calls work on.
        minigame_endscene e = Run(T.expClimb, 0, 20);
        e.retry();
        // google.com is made unreachable, so after two frames the dialog moves from "Wait For Ads"
        // to "No Internet" with exactly one panel scaled visible.
        Host.UnmapHost("google.com");
        e.getAdsgemTrain();
        Assert.Equal("Wait For Ads", EndScreenScenes.Panel());
        Host.Frames(2);
        Assert.Equal("No Internet", EndScreenScenes.Panel());
        Assert.Equal(1, EndScreenScenes.Panels.Count(p => GameObject.Find(p).transform.localScale.x > 0));
        e.getAdsgemTrainClose();
        Assert.Equal(-2000f, At("Get Free Gems").x);

        // Pointing google.com at the local game web server lets the connection check pass;
        // checkadsrecv is set while the ad is awaited and cleared when "No Fill" shows, with no
        // gems paid.
        Host.MapHost("google.com", "127.0.0.1:" + GameWebServer.Port);
        e.retry();
        e.getAdsgemTrain();
        Host.Frames(2);
        Assert.True(e.checkadsrecv);
        Host.Frame();
        Assert.Equal("No Fill", EndScreenScenes.Panel());
        Assert.False(e.checkadsrecv);
        Assert.Equal(0f, GemSystem.balance());
    }

    [Fact]
    public void AWatchedVideoPaysTwentyGemsAndClosesTheDialog()
    {
        minigame_endscene e = Run(T.expClimb, 0, 20);
        // TestVideoFills makes the test video load and play, so three frames later 20 gems are
        // paid, the dialog is parked at x -2000 and GemText shows 20.
        GoogleMobileAdsDemoScript.TestVideoFills = true;
        try
        {
            e.retry();
            e.getAdsgemTrain();
            Host.Frames(3);
            Assert.Equal(20f, GemSystem.balance());
            Assert.Equal(-2000f, At("Get Free Gems").x);
            Assert.Equal("20", GameObject.Find("GemText").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            GoogleMobileAdsDemoScript.TestVideoFills = false;
            // After the flag is cleared a new rewarded video is requested, so the ad script is
            // left holding a request made under the default setting.
            Camera.main.GetComponent<GoogleMobileAdsDemoScript>().RequestRewardBasedVideo();
        }
    }

    [Fact]
    public void PlainSceneForwardsInTheFreeVersionAndRunsInTheFullVersion()
    {
        // In the free version the plain scene forwards to the free end scene, and the 5 coins stay
        // in the pocket until the forwarded scene's first frame deposits them.
        Run(T.expJump, 0, 60, 5, "minigame_endscene");
        Assert.Equal(Free, Application.loadedLevelName);
        Assert.Equal(5f, CoinSystem.coinInPocket);
        Host.Frame();
        Assert.Equal("5", EndScreenScenes.End.coin.text);
        Assert.Equal(5f, PlayerPrefs.GetFloat("coin"));

        InAppShop.freemode = false;
        try
        {
            minigame_endscene e = Run(T.expJump, 0, 60, 5, "minigame_endscene");
            Assert.Equal("minigame_endscene", Application.loadedLevelName);
            // In the full version the plain scene runs itself with "front black" shrunk to zero,
            // and after skip its Retry button rests at y 45 instead of -17.
            Assert.Equal(Vector3.zero, GameObject.Find("front black").transform.localScale);
            e.skip();
            Host.Frame();
            Assert.Equal(new Vector2(-170, 45), At("B Retry"));
        }
        finally { InAppShop.freemode = true; }
    }
}
