/*
 * Plays the tournament through its scenes: dragging three ducks into slots, naming the team,
 * running a race with a countdown and a single speed boost, and sending the results on to rewards,
 * the next race, a town or a cut scene. The TournamentScenes helpers, aliased T, bring the game to
 * each point. Most state lives in statics such as duckindex, teamrank, currentindex, raceres.town
 * and raceres.boss, which one scene writes and the next reads, so tests set them before loading a
 * scene and reset the flags they turn on.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = Example.TournamentScenes;

public class TournamentTests
{
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// The start button is shown or hidden through its x scale, which is 0 or 1.
    /// </summary>
    static float StartScale() { return GameObject.Find("B Start").transform.localScale.x; }

    [Fact]
    public void SetUpFillsTheSlotsNamesTheTeamAndStartsTheFirstRace()
    {
        Game.Start("tournamentselect");
        T.ToSelect();
        // Dragging without dropping leaves every slot empty at -1.
        T.DragTo(3, 640, 250);
        Assert.Equal(new[] { -1, -1, -1 }, TournamentDuckImageMove.duckindex);
        // A later drop on slot 0 replaces the earlier one, and each slot holds the dropped duck
        // index plus one (0 becomes 1, 1 becomes 2).
        T.Drop(3, 0);
        T.Drop(0, 0);
        T.Drop(1, 1);
        Assert.Equal(new[] { 1, 2, -1 }, TournamentDuckImageMove.duckindex);
        // The start button stays at scale 0 until the third slot is filled.
        Assert.Equal(0, StartScale());
        T.Drop(2, 2);
        Assert.Equal(1, StartScale());
        Object.FindObjectOfType<tournamentbotton>().teamname();
        Host.Frames(2);
        Assert.Equal("tournamentname", Application.loadedLevelName);
        // The three chosen ducks are shown in slot order with looks hair1 to hair3.
        for (int i = 1; i <= 3; i++) Assert.StartsWith("hair" + i + " ", T.Look(GameObject.Find("d" + i)));
        InputField field = GameObject.Find("teamname").GetComponent<InputField>();
        // The suggested name is two words: a first word from firstwords and a second from
        // namelist.
        string[] words = field.text.Split(' ');
        Assert.Contains(words[0], tournamentbotton.firstwords);
        Assert.Contains(words[1], tournamentbotton.namelist.Cast<string>());
        field.text = "Pond Rockets";
        // Starting the race loads the first run, keeps the typed team name, and removes the
        // suggested second word from namelist.
        Object.FindObjectOfType<tournamentbotton>().startrace();
        Host.Frame();
        Assert.Equal("area_1_run_1", Application.loadedLevelName);
        Assert.Equal("Pond Rockets", tournamentbotton.currentteam);
        Assert.DoesNotContain(words[1], tournamentbotton.namelist.Cast<string>());
        Assert.Equal(1, tournamentlist.currentindex);
        Assert.Equal(2.3f, tournamentducksetting.currentmapdata[2].duck[1].run, 3);
    }

    [Fact]
    public void RaceCountsDownRunsWithOneBoostAndPlacesThePlayer()
    {
        Game.Start("tournamentselect");
        // Picks which saved duck races as the player in the next race.
        DuckManagement.selectSaveIndex = "3";
        T.ToRace();
        Assert.Contains("Analytics event: Tournament 1-1", Host.log);
        PlayerClass[] racers = T.Racers();
        Assert.Equal(new[] { "Puddles", "NPC", "NPC", "NPC", "NPC" }, racers.Select(r => r.name));
        Assert.StartsWith("hair1 ", T.Look(racers[0].picture));
        Assert.All(racers.Skip(1), r => Assert.StartsWith("hair0 ", T.Look(r.picture)));
        Assert.Equal(3f, tournamentducksetting.currentmapdata[0].duck[0].run, 3);
        raceui ui = Object.FindObjectOfType<raceui>();
        // Pressing before the countdown ends sets racespeedup to 1.
        ui.pndown();
        Assert.Equal(1, raceui.racespeedup);
        // The quit panel freezes the countdown: delaystart is unchanged over 30 frames. Cancelling
        // restores timeScale to 1.
        ui.townClick();
        float left = RunChecker.delaystart;
        Host.Frames(30);
        Assert.Equal(left, RunChecker.delaystart);
        Assert.Equal(0, GameObject.Find("Quit Comfirmation Panel").transform.localPosition.y);
        ui.cancelClick();
        Assert.Equal(1, Time.timeScale);
        while (RunChecker.delaystart > 0) Host.Frame();
        // After the countdown, two presses log down only once, so there is only one boost.
        ui.pndown();
        ui.pndown();
        Assert.Single(Host.log, l => l == "down");
        Host.Frames(60);
        // After 60 more frames the player has moved to an x between 4.4 and 4.5.
        Assert.InRange(racers[0].transform.position.x, 4.4f, 4.5f);
        // Finishing first loads raceresult with rank 1 and 1ST, and the player's duck picture is
        // moved under Camera (0).
        T.RunRace(false);
        Assert.Equal("raceresult", Application.loadedLevelName);
        Assert.Equal(1, tournamentducksetting.teamrank[0]);
        Assert.Equal("1ST", Text("Text Position"));
        Assert.Equal(racers[0].picture, GameObject.Find("Camera (0)").transform.GetChild(0).gameObject);
    }

    [Fact]
    public void SmallRaceTakesTheFriendTheBossOrTheTrainerAsFirstRival()
    {
        Game.Start("area_1_run_1");
        T.SaveDucks();
        DuckManagement.selectSaveIndex = "1";
        // Friend match data and a one-duck JSON are set up for the first race of the loop.
        onlineselectfriendCtrl.matchData = new float[] { 2750, 0, 0, 0, 0, 0, 0, 0 };
        onlineselectfriendCtrl.matchID = "7";
        onlineselectfriendCtrl.matchFacebook = "fb";
        onlineselectfriendCtrl.matchDuck = "{\"duckData\":[{\"id\":\"7\",\"name\":\"Buddy\",\"hair\":5,\"eye\":4,\"texture\":3,\"hat\":2,\"costume\":1}]}";
        string[] rival = new string[4];
        string[] scenes = { "area_1_run_1", "area_5_run_2", "area_2_run_1", "area_2_run_2" };
        for (int i = 0; i < 4; i++)
        {
            // Each pass sets up one run and one rival flag before the race loads: friend for pass
            // 0, boss for pass 1, and neither for passes 2 and 3.
            T.Town("town1", new[] { scenes[i] }, 2, 1);
            tournamentducksetting.sfriendduck = i == 0;
            raceres.boss = i == 1;
            Host.LoadScene(tournamentlist.getnextrace());
            Host.Frame();
            rival[i] = T.Racers()[1].picture.name;
            if (i > 0) continue;
            Assert.StartsWith("hair5 eye4 texture3 hat2 costume1", T.Look(T.Racers()[1].picture));
            Assert.Equal(3f, tournamentducksetting.currentmapdata[0].duck[1].run, 3);
            Assert.Equal(2f, tournamentducksetting.currentmapdata[0].duck[1].jump, 3);
        }
        // With neither flag the trainer races, and its second appearance carries the (Clone)
        // suffix. The friend rival is named from matchFacebook plus matchID.
        Assert.Equal(new[] { "fb7", "boss", "DuckMaster", "DuckMaster(Clone)" }, rival);
        Assert.Contains("Analytics event: Race 1-1", Host.log);
        // Both flags are static, so they are cleared so that other tests do not race against them.
        raceres.boss = false;
        tournamentducksetting.sfriendduck = false;
    }

    [Fact]
    public void QuitOutOfEnergyAndBackGoToTheTown()
    {
        Game.Start("tournamentselect");
        T.ToSelect();
        raceres.town = "town3";
        // backtown loads whatever raceres.town holds.
        Object.FindObjectOfType<tournamentbotton>().backtown();
        Host.Frame();
        Assert.Equal("town3", Application.loadedLevelName);
        Host.LoadScene("area_3_run_1");
        DuckManagement.selectSaveIndex = "0";
        tournamentlist.currentindex = 1;
        Host.Frame();
        raceui ui = Object.FindObjectOfType<raceui>();
        // Quitting through the confirmation panel returns to the town and puts timeScale back to
        // 1.
        ui.townClick();
        ui.quitClick();
        Host.Frame();
        Assert.Equal("town3", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Host.LoadScene("area_3_run_1");
        Host.Frame();
        // ok() also resets a zero timeScale when it returns to the town.
        Time.timeScale = 0;
        Object.FindObjectOfType<raceui>().ok();
        Host.Frame();
        Assert.Equal("town3", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Sets the player's place and the race index that raceresult reads, then loads that scene.
    /// </summary>
    static void Result(int place)
    {
        tournamentducksetting.teamrank[0] = place;
        tournamentlist.currentindex = 1;
        Host.LoadScene("raceresult");
        Host.Frame();
    }

    [Fact]
    public void RaceResultRewardsAWinOnceAndRoutesTheNextLoad()
    {
        Game.Start("raceresult");
        T.Town("town2", new[] { "area_2_run_1" }, 2, 1, "key2", "ticket3", "lots", "200");
        onlineselectfriendCtrl.gold = 50;
        raceres.boss = false;
        // The first win pays 200 coins on top of the 50 gold (250), grants key2 once and writes
        // the pass keys.
        Result(1);
        Assert.Equal("WOO! YOU WON THE RACE!", Text("Text Result"));
        Assert.Equal("200", Text("Im Coin/Text"));
        Assert.Equal(250, PlayerPrefs.GetFloat("coin"));
        Assert.Equal("2", raceres.presentkey);
        Assert.Equal(new[] { "true", "ok", "ok", "pass" }, new[] { "Everwin", "key2", "ticket3", "town2Quest1" }.Select(k => PlayerPrefs.GetString(k)));
        // A repeat win adds only 60 coins (250 to 310), and no key is granted again (-1).
        Result(1);
        Assert.Equal(310, PlayerPrefs.GetFloat("coin"));
        Assert.Equal("-1", raceres.presentkey);
        Assert.False(PlayerPrefs.HasKey("tutolose"));
        Object.FindObjectOfType<raceres>().conclick();
        Host.Frame();
        Assert.Equal("town2", Application.loadedLevelName);
        // Sixth place shows - and sets the tutolose flag.
        Result(6);
        Assert.Equal("-", Text("Text Position"));
        Assert.Equal("true", PlayerPrefs.GetString("tutolose"));
        // With two runs listed, continuing loads the second run and moves the index to 2.
        tournamentlist.readrunlist = T.Runs(2);
        Object.FindObjectOfType<raceres>().conclick();
        Host.Frame();
        Assert.Equal("area_2_run_2", Application.loadedLevelName);
        Assert.Equal(2, tournamentlist.currentindex);
        // A lost boss race sets the town to town5, and a won one points it at the cut scene and
        // clears the boss flag.
        raceres.boss = true;
        Result(2);
        Assert.Equal("town5", raceres.town);
        raceres.boss = true;
        Result(1);
        Assert.Equal("cutScene_area502_1", raceres.town);
        Assert.False(raceres.boss);
        // At index 3, continuing loads the tournament result and resets the index to 0.
        tournamentlist.currentindex = 3;
        Object.FindObjectOfType<raceres>().conclick();
        Host.Frame();
        Assert.Equal("tournamentresult", Application.loadedLevelName);
        Assert.Equal(0, tournamentlist.currentindex);
    }

    /// <summary>
    /// Rival team names are replaced each time so that the ranking rows have fixed names to
    /// compare.
    /// </summary>
    static void TeamResult(params int[] ranks)
    {
        tournamentducksetting.teamrank = ranks;
        tournamentbotton.namelist = new System.Collections.ArrayList { "Ducks", "Titans", "Heat", "Stars" };
        Host.LoadScene("tournamentresult");
        Host.Frame();
    }

    [Fact]
    public void TournamentResultPlacesTheTeamOnItsAveragePlace()
    {
        Game.Start("tournamentresult");
        tournamentbotton.currentteam = "Pond Rockets";
        raceres.town = "town4";
        // Ranks 3, 4 and 6 put the team in the fourth row, and the three rows above it hold three
        // different rival names.
        TeamResult(3, 4, 6);
        Assert.Equal("Pond Rockets", Text("Text Team 4"));
        Assert.Equal(3, new[] { 1, 2, 3 }.Select(c => Text("Text Team " + c).Split(' ')[1]).Distinct().Count());
        Object.FindObjectOfType<tournamentres>().backtotown();
        Host.Frame();
        Assert.Equal("town4", Application.loadedLevelName);
        // All sixth places keep the team out of the four shown rows.
        TeamResult(6, 6, 6);
        Assert.DoesNotContain("Pond Rockets", new[] { 1, 2, 3, 4 }.Select(c => Text("Text Team " + c)));
        // A first-place finish marks town4Quest4 as passed, so returning loads that area's cut
        // scene instead of the town.
        TeamResult(1, 2, 2);
        Assert.Equal("Pond Rockets", Text("Text Team 1"));
        Assert.Equal("pass", PlayerPrefs.GetString("town4Quest4"));
        Object.FindObjectOfType<tournamentres>().backtotown();
        Host.Frame();
        Assert.Equal("cutScene_area4_1", Application.loadedLevelName);
        // When the stored town is this cut scene, returning loads cutScene_area501. The town is
        // then reset to town1 for the following tests.
        raceres.town = "cutScene_area502_1";
        TeamResult(1, 1, 1);
        Object.FindObjectOfType<tournamentres>().backtotown();
        Host.Frame();
        Assert.Equal("cutScene_area501", Application.loadedLevelName);
        raceres.town = "town1";
    }
}
