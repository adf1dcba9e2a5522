/*
 * Checks the town scene: quest markers placed over their race objects and hidden by pass keys and
 * tickets, unlock popups shown in order after single-player mode, and the free version's gem
 * refill timer and daily reward. Revisit writes PlayerPrefs keys and reloads town1 so that the
 * scene's start-up code reads them again. Alpha, Hidden, Shown, Text and Quests come from
 * TownScenes. The full-version test sets the static InAppShop.freemode to false and restores it in
 * finally, since the other tests run as the free version.
 */
using System;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.TownScenes;

public class TownTests
{
    static void Revisit(params string[] passes)
    {
        // Single-player completion is stored as yes, and every other key as pass.
        foreach (string k in passes) PlayerPrefs.SetString(k, k == "EndSinglePlayerMode" ? "yes" : "pass");
        Host.LoadScene("town1");
    }

    [Fact]
    public void QuestMarkersFollowTheirRacesAndFadeInAfterASecond()
    {
        Game.Start("town1");
        // Markers sit at the screen point of their race objects, are still transparent after 30
        // frames, and are about half faded in after 120 frames.
        Host.Frames(30);
        Assert.Equal(0f, Alpha(1));
        Transform layer = GameObject.Find("front layer start at 9000").transform;
        Assert.Equal(Camera.main.WorldToScreenPoint(layer.GetChild(2).position), GameObject.Find("quest3").transform.position);
        Assert.Equal(Camera.main.WorldToScreenPoint(GameObject.Find("finalrace").transform.position), GameObject.Find("quest5").transform.position);
        Host.Frames(90);
        Assert.InRange(Alpha(1), 0.4f, 0.6f);
        Assert.Equal("1", ScrollByPointer.currenttown);
        Assert.True(ScrollByPointer.comefromtown);
        Assert.False(Hidden("quest1") || Hidden("quest2") || Hidden("quest5"));
        Assert.True(Hidden("quest4"));   // no ticket for this town yet

        // A passed quest hides its marker, and the town's own ticket makes the tournament marker
        // appear.
        Revisit("town1Quest2", "ticket1");
        Host.Frame();
        Assert.True(Hidden("quest2"));
        Assert.False(Hidden("quest1") || Hidden("quest4"));
    }

    [Fact]
    public void TournamentAndFinalRaceMarkersHideWhenDoneOrAfterSinglePlayerMode()
    {
        Game.Start("town1");
        // Passing the tournament and final race hides both of their markers.
        Revisit("ticket1", "town1Quest4", "town1Quest5");
        Assert.True(Hidden("quest4") && Hidden("quest5"));
        PlayerPrefs.DeleteAll();
        // DeleteAll clears the earlier passes. A ticket for another town does not show the
        // tournament marker.
        Revisit("ticket2", "EndSinglePlayerMode");
        Assert.True(Hidden("quest4"));   // another town's ticket
        Assert.True(Hidden("quest5"));
    }

    [Fact]
    public void UnlockPopupsWalkFromCrownToTrainerAllowTheArrowsAndAWonKeyShowsOnce()
    {
        Game.Start("town1");
        Assert.False(Shown("Unlocked Crown"));
        Assert.False(Shown("keybg"));
        raceres.presentkey = "2";   // a race win granted key2
        Revisit("EndSinglePlayerMode");
        Host.Frame();
        Assert.True(Shown("Unlocked Crown"));
        Assert.True(Shown("keybg"));
        // The arrows stay blocked while the unlock popups are up.
        Assert.False(questdetector.arrowclick);
        Assert.Null(GameObject.Find("B Facebook Friend"));   // off a phone
        questdetector q = Quests();
        // Closing popup 0 opens the trainer popup, and closing popup 1 ends the chain: it writes
        // have, frees the arrows, and skips the friend popup in the free version.
        q.hidecw(0);
        Assert.False(Shown("Unlocked Crown"));
        Assert.True(Shown("Unlocked Improved Trainer"));
        q.hidecw(1);
        Assert.False(Shown("Unlocked Improved Trainer"));
        Assert.False(Shown("Unlocked Facebook Friend"));   // free version: no Facebook popup
        Assert.Equal("have", PlayerPrefs.GetString("EndSinglePlayerModeAllshow"));
        Assert.True(questdetector.arrowclick);
        // hidekey moves the key banner up to y 800.
        q.hidekey();
        Assert.Equal(800, GameObject.Find("keybg").GetComponent<RectTransform>().anchoredPosition.y);

        // Once have is stored and the key was shown, a later visit shows neither the popups nor
        // the key again, and the arrows stay free.
        Revisit();
        Host.Frame();
        Assert.False(Shown("Unlocked Crown"));
        Assert.False(Shown("keybg"));
        Assert.True(questdetector.arrowclick);
    }

    [Fact]
    public void FreeVersionRefillTimerRunsDownAndTheRewardPaysIntoTheGems()
    {
        Game.Start("town1");
        Assert.True(PlayerPrefs.HasKey("NextGemTime"));
        Host.Frames(10);
        // Both readings have the same fixed MORE IN mm:ss form, so an ordinal string comparison
        // works as a check that time went down.
        Assert.Matches(@"^MORE IN 1[45]:\d\d$", Text("Refill Timer"));
        string before = Text("Refill Timer");
        Host.Frames(180);
        Assert.True(string.CompareOrdinal(Text("Refill Timer"), before) < 0, Text("Refill Timer") + " after " + before);
        Assert.False(Shown("Free Ver --- Daily Reward"));

        questdetector q = Quests();
        // The reward offers 2 gems, or 4 by watching an ad.
        q.fbfrinedclick();
        Host.Frame();
        Assert.True(Shown("Free Ver --- Daily Reward"));
        Assert.Equal("I HAVE 2 GEMS FOR YOU!", Text("TextFreeGem"));
        Assert.Equal("WATCH ADS TO GET 4 GEMS!", Text("TextWatchAds"));
        Assert.StartsWith("MORE IN 1", Text("Refill Timer"));
        // Without an ad fill, the No Fill notice shows and the waiting and paying parts stay
        // hidden.
        q.getAdsgem();
        Host.Frame();
        Assert.False(Hidden("No Fill"));
        Assert.True(Hidden("Wait For Ads") && Hidden("Get Gems"));
        // Taking the normal reward closes the panel and pays the 2 gems into the balance and its
        // label.
        q.getnormalgem();
        Host.Frame();
        Assert.False(Shown("Free Ver --- Daily Reward"));
        Assert.Equal(2f, GemSystem.balance());
        Assert.Equal("2", Text("Free Ver --- Im Gem/Text"));

        // The cash shop records town1 as the scene to return to.
        q.gotoCashShop();
        Host.Frame();
        Assert.Equal("Free Ver Cash Shop", Application.loadedLevelName);
        Assert.Equal("town1", InAppShop.backScene);
    }

    [Fact]
    public void MissedPeriodsAddToTheRewardAndAWatchedAdPaysDouble()
    {
        Game.Start("town1");
        // A refill time 50 minutes in the past gives three times the single reward (6, or 12 with
        // an ad), and the timer restarts near 15 minutes.
        PlayerPrefs.SetString("NextGemTime", DateTime.Now.AddMinutes(-50).ToString());
        Host.LoadScene("town1");
        Host.Frames(10);
        Assert.Equal("I HAVE 6 GEMS FOR YOU!", Text("TextFreeGem"));
        Assert.Equal("WATCH ADS TO GET 12 GEMS!", Text("TextWatchAds"));
        Assert.Matches(@"^MORE IN 14:5\d$", Text("Refill Timer"));
        // Makes the ad fill for this call only, and the finally block clears the flag even if the
        // call throws.
        GoogleMobileAdsDemoScript.TestVideoFills = true;
        try
        {
            Quests().getAdsgem();
            Host.Frames(2);
        }
        finally { GoogleMobileAdsDemoScript.TestVideoFills = false; }
        // A watched ad pays the doubled 12 gems and closes the panel.
        Assert.Equal(12f, GemSystem.balance());
        Assert.False(Shown("Free Ver --- Daily Reward"));
        Assert.True(Hidden("Wait For Ads"));
        // the second visit's cash shop no longer warps in
        Assert.True(GameObject.Find("Free Ver --- Cash Shop").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State"));
    }

    [Fact]
    public void WithoutTheTimePageTheTimerStaysHiddenAndTheTownWorks()
    {
        Game.Start("town1");
        // Without the time page the timer stays empty, the Debug text shows time error, the stored
        // 5 gems still show, markers still fade in, and the reward panel does not open.
        Host.UnmapHost("nist.time.gov");
        PlayerPrefs.SetFloat("gem", 5);
        Host.LoadScene("town1");
        Host.Frames(120);
        Assert.Equal("", Text("Refill Timer"));
        Assert.Contains("time error", Text("Debug"));
        Assert.Equal("5", Text("Free Ver --- Im Gem/Text"));
        Assert.True(Alpha(1) > 0);
        Quests().fbfrinedclick();
        Host.Frame();
        Assert.False(Shown("Free Ver --- Daily Reward"));
    }

    [Fact]
    public void FullVersionMovesTheFreeObjectsAwayAndTheFriendButtonStartsTheFriendRace()
    {
        InAppShop.freemode = false;
        try
        {
            Game.Start("town1");
            // The friend button needs both the phone platform and completed single-player mode.
            Application.platform = RuntimePlatform.Android;
            Revisit("EndSinglePlayerMode");
            Host.Frames(10);
            foreach (string n in new[] { "Free Ver --- Im Gem", "Free Ver --- Daily Reward", "Free Ver --- Cash Shop" })
                Assert.Equal(new Vector3(-10000, 0, 0), GameObject.Find(n).transform.position);
            Assert.False(PlayerPrefs.HasKey("NextGemTime"));
            Assert.Equal("", Text("Refill Timer"));
            Assert.NotNull(GameObject.Find("B Facebook Friend"));   // a phone after single-player mode

            questdetector q = Quests();
            // While the crown popup is up, the friend button does nothing and the scene stays
            // town1.
            q.fbfrinedclick();   // the crown is up: the arrows wait
            Host.Frame();
            Assert.Equal("town1", Application.loadedLevelName);
            q.hidecw(0);
            q.hidecw(1);
            // In the full version the friend popup follows the trainer popup, and only hidecw(6)
            // ends the chain and writes have.
            Assert.True(Shown("Unlocked Facebook Friend"));
            Assert.False(questdetector.arrowclick);
            q.hidecw(6);
            Assert.False(Shown("Unlocked Facebook Friend"));
            Assert.Equal("have", PlayerPrefs.GetString("EndSinglePlayerModeAllshow"));

            // With the popups closed, the button loads the talk scene, setting the dialog tag, the
            // item list, the race index and town, and onlineselectfriend as the scene to load
            // next.
            q.fbfrinedclick();
            Host.Frame();
            Assert.Equal("UI Talk with NPC 2", Application.loadedLevelName);
            Assert.Equal("area1_npc2", DialogNPCRead.xmltag);
            Assert.Equal(new[] { "100" }, itemlist.items);
            Assert.Equal("1", raceres.index);
            Assert.Equal("town1", raceres.town);
            Assert.Equal("onlineselectfriend", DuckManagement.nextScene);
        }
        finally { InAppShop.freemode = true; }
    }
}
