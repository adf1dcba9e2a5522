/*
 * Plays the ground minigames climb2, jump2, run5 and swim4 with the GroundKit helpers, which land
 * the duck, press keys, read bodies and drive each game through GroundClimb, GroundJump, GroundRun
 * and GroundSwim. Each test checks scores, coins, experience, counts of spawned helper objects,
 * and the switch to the end scene. Start resets the coin pocket and returns the player after the
 * first frame.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.GroundKit;

public class GroundTests
{
    static GameObject Start(string scene)
    {
        Game.Start(scene);
        CoinSystem.coinInPocket = 0;
        Host.Frame();
        return GameObject.Find("player");
    }
    /// <summary>
    /// Counts scene objects that carry the given component type.
    /// </summary>
    static int Count(System.Type t) { return Object.FindSceneObjectsOfType(t).Length; }
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void ClimbCrossesPillarsWithTheTimeBonusAndFallingInAGapEndsTheRun()
    {
        GameObject player = Start("climb2"), start = GameObject.Find("blockset/ground");
        climb2cam cam = Camera.main.GetComponent<climb2cam>();
        Land(player, start, GroundClimb.Top(start));
        // The first crossing shows no time bonus and the second shows "+0.4sec".
        Assert.True(GroundClimb.Cross(player, 1));
        Assert.Equal("", Text("TimeAddShow"));
        Assert.True(GroundClimb.Cross(player, 1));
        Assert.Equal("+0.4sec", Text("TimeAddShow"));
        for (int i = 0; i < 3; i++) Assert.True(GroundClimb.Cross(player, 1));
        // After five crossings 12 pillars have been added, and 8 to 11 removeout objects remain
        // while older ones are cleared.
        Assert.Equal(12, cam.addcount);
        Assert.InRange(Count(typeof(climb2cam.removeout)), 8, 11);
        Host.Frame();
        // Score is half the distance past x 18.
        Assert.Equal((player.transform.position.x - 18) * 0.5f, MinigameInformationUI.score, 3);
        Assert.True(CoinSystem.coinInPocket >= 3);
        // A crossing at 0.4 ends in a gap, and the run's score becomes the climb experience.
        Assert.False(GroundClimb.Cross(player, 0.4f));
        Assert.Equal("minigame_endscene", Application.loadedLevelName);
        Assert.True(MinigameInformationUI.score > 10);
        Assert.Equal(MinigameInformationUI.score, AccessData.getExp(AccessData.typeEXP.expClimb));
        Assert.Equal(AccessData.typeEXP.expClimb, AccessData.lastAddExp);
    }

    [Fact]
    public void ClimbTimerShowsMinutesAndSecondsAndRunningOutEndsTheRun()
    {
        GameObject player = Start("climb2");
        climb2cam cam = Camera.main.GetComponent<climb2cam>();
        // Adding one frame's deltaTime leaves 125.7 seconds after the frame, shown as "02:05": 2
        // minutes 5 seconds with the fraction dropped.
        cam.countdown = 125.7f + Time.deltaTime;
        Host.Frame();
        Assert.Equal("02:05", Text("TimeShow"));
        // Timing out at x 38 scores (38 - 18) * 0.5 = 10, which becomes the experience.
        player.transform.position = new Vector3(38, 9.14f, 0);
        cam.countdown = 0.01f;
        Host.Frame();
        Assert.Equal("minigame_endscene", Application.loadedLevelName);
        Assert.Equal(10, AccessData.getExp(AccessData.typeEXP.expClimb));
    }

    [Fact]
    public void RopeJumpHangsRisesLetsGoAndTheWindComesAfterFourLandings()
    {
        GameObject player = Start("jump2");
        Land(player, GameObject.Find("Jump2_start"), 0.5f);
        Key(KeyCode.Space);
        // Space from the ground jumps without catching anything, so hangwith is still null.
        Assert.Null(player.GetComponent<jn2cam.jn2player>().hangwith);
        GameObject seg = GameObject.Find("rope(Clone)/chain/seg3"), rope = seg.transform.parent.parent.gameObject;
        float y = rope.transform.position.y;
        Host.Trigger(player, seg);
        Host.Frames(90);
        // Touching seg3 makes the duck hang on within 0.2, and over 90 frames the rope rises 1.5.
        Assert.True((seg.transform.position - player.transform.position).magnitude < 0.2f);
        Assert.Equal(y + 1.5f, rope.transform.position.y, 1);
        float vx = Body(seg).velocity.x;
        Key(KeyCode.Space);
        // Letting go keeps the segment's x velocity and destroys the rope.
        Assert.Equal(vx, Body(player).velocity.x, 3);
        Assert.True(rope == null);
        Assert.True(GroundJump.Fly(player));
        // The number of jnremoveobj objects stays at 5 across the landings that follow.
        Assert.Equal(5, Count(typeof(jn2cam.jnremoveobj)));
        for (int i = 0; i < 2; i++)
        {
            // Wind stays at zero for the first landings and only afterwards blows between 1 and 2,
            // with "Jump2_wind" flipped to x scale -1.
            Assert.Equal(0, jn2cam.windspeed.x);
            Assert.True(GroundJump.Swing(player));
            Host.Frames(10);
            Assert.Equal(5, Count(typeof(jn2cam.jnremoveobj)));
        }
        Assert.InRange(jn2cam.windspeed.x, 1, 2);
        Assert.Equal(-1, GameObject.Find("Jump2_wind").transform.localScale.x);
        // Score is ten times the camera's x position.
        Assert.Equal(Camera.main.transform.position.x * 10, MinigameInformationUI.score, 2);
        Assert.False(GroundJump.Swing(player, true));
        Assert.Equal("minigame_endscene", Application.loadedLevelName);
        Assert.Equal(MinigameInformationUI.score, AccessData.getExp(AccessData.typeEXP.expJump));
    }

    [Fact]
    public void CrushingCeilingSpeedsUpReplacesBlocksAndCrushesTheDuckUnderAClosedPiece()
    {
        GameObject player = Start("run5");
        newrun5 r = Camera.main.GetComponent<newrun5>();
        // Without Android there is no touch Canvas.
        Assert.Null(GameObject.Find("Canvas"));
        Land(player, GroundRun.Under(player).gameObject, -3);
        Key(KeyCode.LeftArrow);
        // LeftArrow from this spot leaves the duck still.
        Assert.Equal(Vector2.zero, Body(player).velocity);
        Assert.True(GroundRun.Run(r, 12, 3600));
        // Over the run the ceiling speeds up (upspeed above 5, staytime below 3) and keeps
        // replacing blocks, so more than 18 are made while only 18 blockrec objects are alive.
        Assert.True(r.upspeed > 5 && r.staytime < 3);
        Assert.True(r.blockcount > 18);
        Assert.Equal(18, Count(typeof(newrun5.blockrec)));
        // The piece above the duck is closed, which crushes it and starts AutoFade.
        Assert.False(GroundRun.Under(player).top.GetComponent<newrun5.blockpair>().free);
        float score = MinigameInformationUI.score, coins = CoinSystem.coinInPocket;
        Assert.True(score > 5);
        Assert.True(coins >= 2);
        Assert.NotNull(GameObject.Find("AutoFade"));
        Host.Frame();
        // the closed piece touched again during the fade adds no more experience
        Host.Collide(player, GroundRun.Under(player).top);
        Host.Trigger(player, GroundRun.Under(player).top);
        Assert.Equal("run5", Application.loadedLevelName);
        Host.Frames(130);
        // EndsWith covers the free-version end scene name as well as the plain one.
        Assert.EndsWith("minigame_endscene", Application.loadedLevelName);
        Assert.Equal(score, AccessData.getExp(AccessData.typeEXP.expRun));
        Host.Frame();
        Assert.Equal(coins.ToString(), Object.FindObjectOfType<minigame_endscene>().coin.text);
        Assert.Equal(coins, PlayerPrefs.GetFloat("coin"));
        // AutoFade removes itself within 150 frames of the end screen.
        Host.Frames(150);
        Assert.Null(GameObject.Find("AutoFade"));
    }

    [Fact]
    public void CeilingPiecesOnlyCrushWhileComingDownAndBumpTheDuckBackFromAhead()
    {
        GameObject player = Start("run5");
        newrun5 r = Camera.main.GetComponent<newrun5>();
        GameObject[] closed = r.top.GetComponentsInChildren<BoxCollider2D>().Select(c => c.gameObject).ToArray();
        // A duck level with the first closed piece, not under it, is not crushed, so no AutoFade
        // starts.
        player.transform.position = new Vector3(closed[0].transform.position.x, -2.5f, 0);
        Host.Collide(player, closed[0]);
        Host.Trigger(player, closed[0]);
        Host.Frame();
        Assert.Null(GameObject.Find("AutoFade"));
        Host.Collide(player, closed[1]);
        // Running into a closed piece ahead bumps the duck back to (-5, 2) and sets back.
        Assert.Equal(new Vector2(-5, 2), Body(player).velocity);
        Assert.True(r.back);
    }

    [Fact]
    public void CrushingCeilingTouchButtonsJumpForwardAndBack()
    {
        Game.Start("run5");
        // The platform is set to Android before the first frame, so the touch Canvas is built.
        Application.platform = RuntimePlatform.Android;
        Host.Frame();
        GameObject player = GameObject.Find("player");
        newrun5 r = Camera.main.GetComponent<newrun5>();
        Assert.NotNull(GameObject.Find("Canvas"));
        Land(player, GroundRun.Under(player).gameObject, -3);
        bool air = false;
        foreach (bool forward in new[] { true, false })
        {
            if (forward) r.click(); else r.bclick();
            Host.Frame();
            if (forward) r.clickup(); else r.bclickup();
            Assert.True(forward ? Body(player).velocity.x > 0 : Body(player).velocity.x < 0);
            // Each button pushes the duck its way and turns it to face that way with x scale 0.5
            // or -0.5.
            Assert.Equal(forward ? 0.5f : -0.5f, player.transform.localScale.x);
            // The i == 0 case runs at least one physics step before air is known; the loop then
            // steps until landing, at most 120 frames, ending at x 3 forward and back at x 1.
            for (int i = 0; i < 120 && (i == 0 || air); i++) { GroundRun.Physics(player, ref air); Host.Frame(); }
            Assert.Equal(forward ? 3 : 1, player.transform.position.x, 3);
        }
    }

    [Fact]
    public void SwimmingLaysMatchingSegmentsSpeedsUpOnReuseAndEndsOnAWallAfterTheBubble()
    {
        GameObject player = Start("swim4");
        swim4.swim4code s = Camera.main.GetComponent<swim4.swim4code>();
        GroundSwim.Swim(player, 60);
        // Hitting a segment's bottom wall here does not end the run.
        Host.Collide(player, GroundSwim.At(player.transform.position.x).transform.Find("bot").gameObject);
        Host.Frame();
        Assert.Equal("swim4", Application.loadedLevelName);
        Assert.False(GroundSwim.Swim(player, 1400));
        // After swimming, speedhard reaches 2.1 and the camera leads the duck by three quarters of
        // the view half-width, within 0.1.
        Assert.Equal(2.1f, s.speedhard, 3);
        Assert.InRange(Camera.main.transform.position.x - player.transform.position.x - aspectset.horzExtent * 0.75f, -0.1f, 0.1f);
        swim4data[] laid = GroundSwim.Laid();
        Assert.Equal(3, laid.Length);
        Assert.DoesNotContain(laid, d => d.name == "Buffer");
        // Three segments are laid, none of them the Buffer, and each exit gap matches the next
        // entry gap to two places.
        for (int i = 1; i < laid.Length; i++) Assert.Equal(laid[i - 1].outgatesize, laid[i].ingatesize, 2);
        // Swimming on with false passed ends the run, and the score becomes the swim experience.
        Assert.True(GroundSwim.Swim(player, 600, false));
        Assert.Equal("minigame_endscene", Application.loadedLevelName);
        Assert.Equal(MinigameInformationUI.score, AccessData.getExp(AccessData.typeEXP.expSwim));
    }

    [Fact]
    public void SwimMeasuresGapsFromTheFerr2DPathsAndTakesTheFirstPooledSegmentWhenNoneMatches()
    {
        Game.Start("swim4");
        swim4.swim4code s = Camera.main.GetComponent<swim4.swim4code>();
        // Both fields are set before the first frames run.
        s.startpat = 2;
        s.patmax = 1;
        Host.Frames(2);
        swim4data d = GameObject.Find("Buffer").GetComponent<swim4data>();
        // The Buffer's gaps and heights, rounded to three places, are 7.8 and 5.8 and 2, 4 and 1.
        Assert.Equal(new[] { 7.8f, 5.8f, 2, 4, 1 }, new[] { d.ingatesize, d.outgatesize, d.left_height, d.right_height, d.delta_height }.Select(v => (float)System.Math.Round(v, 3)));
        GroundSwim.Swim(GameObject.Find("player"), 400);
        // With no segment matching, "not match" is logged, the pool keeps 29 segments, and the
        // first pooled one, "pool0", is laid.
        Assert.Contains("not match", Host.log);
        Assert.Equal(29, s.patpool.Count);
        Assert.Equal("pool0", GroundSwim.Laid().Last().name);
    }
}
