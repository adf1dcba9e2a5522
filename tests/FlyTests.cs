/*
 * Plays the fly3, fly4 and fly5 flying minigames frame by frame through Host. Begin starts a scene
 * on save slot "7" with an empty coin pocket, and the tests then send keys, taps, clicks, triggers
 * and collisions. They read back lanes, speeds, spawned and removed objects, coins and score.
 * Every run that ends in a crash goes through EndsWithFlyExp, which waits for the scene to leave.
 * It then checks that the end screen loaded and that the fly experience equals the score taken
 * before the crash, so a hit during the fade must add nothing.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class FlyTests
{
    /// <summary>
    /// Searches every scene Transform for the first object with exactly this name and returns null
    /// when none has it.
    /// </summary>
    static GameObject Named(string name) { return Object.FindSceneObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).FirstOrDefault(g => g.name == name); }
    /// <summary>
    /// Opacity of the warning marker for lane 0 to 4.
    /// </summary>
    static float Alpha(int lane) { return GameObject.Find("warn" + lane).GetComponent<SpriteRenderer>().color.a; }

    /// <summary>Frames until the condition holds (at most 30 s of play).</summary>
    static void Until(System.Func<bool> done) { for (int f = 0; f < 1800 && !done(); f++) Host.Frame(); Assert.True(done()); }

    static void Begin(string scene)
    {
        Game.Start(scene);
        AccessData.currentsave = "7";
        CoinSystem.coinInPocket = 0;
        Host.Frame();
    }

    /// <summary>Leaves the scene for the end screen and checks the fly experience the run added.</summary>
    static void EndsWithFlyExp(string scene, float score, int maxFrames)
    {
        // FramesUntilLeft reports false when the scene is still loaded after maxFrames.
        Assert.True(FlyHost.FramesUntilLeft(scene, maxFrames));
        Assert.Equal("minigame_endscene", Application.loadedLevelName);
        Assert.Equal(AccessData.typeEXP.expFly, AccessData.lastAddExp);
        // A positive score keeps the experience comparison from passing trivially at zero; the
        // match is to three decimal places.
        Assert.True(score > 0);
        Assert.Equal(score, AccessData.getExp(AccessData.typeEXP.expFly), 3);
    }

    [Fact]
    public void LaneDodgeMovesByKeysAndTapsCollectsACoinAndFadesOutOnAWall()
    {
        Begin("fly3");
        fly3camera game = Camera.main.GetComponent<fly3camera>();
        GameObject player = GameObject.Find("player");
        // The duck starts in lane 2; DownArrow moves it one lane to 3, and a tap at lane 0's
        // height jumps it straight there.
        Assert.Equal(2, Fly3Scene.Lane());
        Fly3Scene.Key(KeyCode.DownArrow); Host.Frames(20);
        Assert.Equal(3, Fly3Scene.Lane());
        Fly3Scene.Tap(Fly3Scene.LaneY(0)); Host.Frames(20);
        Assert.Equal(0, Fly3Scene.Lane());
        Host.Frames(30);
        // After 70 frames of play the scroll speed has reached 6.
        Assert.Equal(6f, game.gameSpeed);
        // the physics step sees the duck where the frame draws it
        float drawnX = player.transform.position.x;
        // FixedUpdate is called directly; an unchanged x proves the physics step keeps the duck
        // where the frame drew it.
        Host.Call(game, "FixedUpdate");
        Assert.Equal(drawnX, player.transform.position.x, 3);
        GameObject coin = Named("coindummy(Clone)");
        // The first spawned coin appears more than 45 units ahead of the duck.
        Assert.True(coin.transform.position.x > player.transform.position.x + 45);
        Host.Trigger(player, coin); Host.Frame();
        Assert.Equal(1f, CoinSystem.coinInPocket);
        Assert.Equal("1", Object.FindObjectOfType<MinigameInformationUI>().coinText.text);
        // The wall is the first enabled "block(Clone)" collider in the scene.
        GameObject wall = Object.FindSceneObjectsOfType(typeof(BoxCollider2D)).Cast<BoxCollider2D>().First(b => b.enabled && b.name == "block(Clone)").gameObject;
        float score = MinigameInformationUI.score, t = Time.time;
        Host.Collide(player, wall); Host.Frame();
        // A second hit during the fade must not change the recorded experience, and the fade takes
        // about 2 seconds of game time.
        Host.Collide(player, wall);
        EndsWithFlyExp("fly3", score, 200);
        Assert.Equal(2f, Time.time - t, 1);
    }

    [Fact]
    public void LaneTapsFollowTheFiveBandsAndKeysStopAtTheEdges()
    {
        Begin("fly3");
        // Tap heights for lanes 0 to 4 from top to bottom: 3.4 selects lane 0 and -3.3 selects
        // lane 4.
        float[] taps = { 3.4f, 2.0f, 0.5f, -1f, -3.3f };
        for (int lane = 0; lane < 5; lane++) { Fly3Scene.Tap(taps[lane]); Host.Frames(20); Assert.Equal(lane, Fly3Scene.Lane()); }
        fly3camera game = Camera.main.GetComponent<fly3camera>();
        // The tap moves the duck to lane 1, and a further press with the pointer at screen (640,
        // 0) leaves it there.
        Fly3Scene.Tap(2.0f); Host.MouseAt(new Vector3(640, 0, 0)); game.MDown(); Host.Frames(20);
        Assert.Equal(1, Fly3Scene.Lane());
        // Three UpArrows from lane 1 stop at lane 0 and one DownArrow brings the duck back to 1,
        // so keys are clamped at the edge.
        for (int i = 0; i < 3; i++) { Fly3Scene.Key(KeyCode.UpArrow); Host.Frames(5); }
        Fly3Scene.Key(KeyCode.DownArrow); Host.Frames(20);
        Assert.Equal(1, Fly3Scene.Lane());
    }

    [Fact]
    public void WarningMarkersFadeInForTheNearestColumnAndTheBackgroundLoops()
    {
        Begin("fly3");
        Host.Frames(2);
        var col = Fly3Scene.Columns()[0];
        // The marker in the column's gap lane stays fully transparent while the next lane (mod 5)
        // fades in by distance: its alpha lies between 0.9 and 1.01 minus the column's distance
        // from "warn1" divided by 30.
        float first = Alpha((col.gap + 1) % 5);
        Assert.Equal(0f, Alpha(col.gap));
        Assert.InRange(first, 0.9f - (col.x - GameObject.Find("warn1").transform.position.x) / 30f, 1.01f - (col.x - GameObject.Find("warn1").transform.position.x) / 30f);
        float[] bg = Enumerable.Range(0, 4).Select(i => GameObject.Find("bgloop" + i).transform.position.x).ToArray();
        // The four background tiles sit exactly 4.98 apart.
        Assert.True(bg.Skip(1).Select((x, i) => x - bg[i]).All(d => System.Math.Abs(d - 4.98f) < 0.001f));
        Host.Frames(20);
        Assert.True(Alpha((col.gap + 1) % 5) > first);
        fly3camera.fly3warn index = GameObject.Find("warn0").GetComponent<fly3camera.fly3warn>();
        // Once the column enters the view, every marker is cleared.
        Until(() => col.x < Camera.main.transform.position.x + aspectset.horzExtent);
        Host.Frame();
        Assert.True(Enumerable.Range(0, 5).All(i => Alpha(i) == 0));
        // The marker index j advances only as the column comes within 0.5 of the camera, after
        // which the markers follow column 1's gap.
        Until(() => index.j != 0);
        Assert.True(col.x > Camera.main.transform.position.x - 0.5f);
        Host.Frames(2);
        Assert.Equal(1, index.j);
        Assert.True(Alpha(Fly3Scene.Columns()[1].gap) == 0 && Alpha((Fly3Scene.Columns()[1].gap + 1) % 5) > 0);
        Until(() => Fly3Scene.Columns().ContainsKey(2));
        // Column 2 spawns at x 70 and column 0 has been dropped; the first background tile has
        // wrapped to 4.98 past the last.
        Assert.Equal(70f, Fly3Scene.Columns()[2].x, 3);
        Assert.False(Fly3Scene.Columns().ContainsKey(0));
        Assert.Equal(4.98f, GameObject.Find("bgloop0").transform.position.x - GameObject.Find("bgloop3").transform.position.x, 3);
    }

    [Fact]
    public void GatesTurnOnClickAreReplacedAheadAndATouchFadesOut()
    {
        Begin("fly4");
        Host.Frame();
        GameObject player = GameObject.Find("player");
        var gates = Fly4Scene.Gates();
        // fly4 lays six gates 8 apart from x 8, and the first gate's target "ob1(Clone)" starts
        // unrotated.
        Assert.Equal(new float[] { 8, 16, 24, 32, 40, 48 }, gates.Select(g => g.transform.position.x));
        Assert.Equal("ob1(Clone)", gates[0].target.name);
        Assert.Equal(0f, gates[0].target.transform.localEulerAngles.z);
        Host.Click(gates[1].gameObject); Host.Click(gates[1].gameObject);
        float before = gates[1].curang;
        Host.Frames(30);
        // Two clicks leave the target, 30 frames later, turned 180 degrees from the curang read
        // after the clicks.
        Assert.Equal((before + 180) % 360, gates[1].target.transform.localEulerAngles.z, 1);
        Host.Frames(30);
        // The duck flies forward at a steady 3 units per second.
        Assert.Equal(3f, player.GetComponent<Rigidbody2D>().velocity.x);
        // A gate behind the view is destroyed and a new one is added 8 past the last, keeping six
        // gates.
        Until(() => gates[0] == null);
        Host.Frame();
        Assert.Equal(6, Fly4Scene.Gates().Count);
        Assert.Equal(56f, Fly4Scene.Gates().Last().transform.position.x);
        // A coin spawned on ob1 and then touched by the duck puts one coin in the pocket.
        Host.Trigger(Named("coinmaster(Clone)"), Named("ob1")); Host.Trigger(player, Named("coinmaster(Clone)"));
        Assert.Equal(1f, CoinSystem.coinInPocket);
        float score = MinigameInformationUI.score;
        // A target touching ob2 does not end the run; only the duck touching a target does,
        // setting it spinning at 200.
        Host.Trigger(gates[1].target, Named("ob2"));
        Assert.Equal("fly4", Application.loadedLevelName);
        Host.Trigger(player, gates[1].target);
        Assert.Equal(200f, player.GetComponent<Rigidbody2D>().angularVelocity);
        Host.Frame();
        Host.Trigger(player, gates[2].target);   // falling through another gate during the fade
        EndsWithFlyExp("fly4", score, 200);
    }

    [Fact]
    public void CraftClimbsAndSinksShootsOnItsOwnAndFallsAfterAHit()
    {
        Begin("fly5");
        GameObject player = GameObject.Find("player");
        // Holding Space climbs and releasing it for 40 frames sinks the duck more than 2 units.
        Host.Press(KeyCode.Space); Host.Frames(30);
        float y = player.transform.position.y;
        Host.Release(KeyCode.Space); Host.Frames(40);
        Assert.True(player.transform.position.y < y - 2);
        // Without any fire input, three bullets have left at 20 units per second forward.
        var bullets = Object.FindSceneObjectsOfType(typeof(f5bullet)).Cast<f5bullet>().Where(b => b.name == "bullet").ToList();
        Assert.Equal(3, bullets.Count);
        Assert.Equal(new Vector2(20, 0), bullets[0].GetComponent<Rigidbody2D>().velocity);
        f5hit ob = Fly5Scene.Obstacles().First();
        Host.Trigger(player, ob.gameObject);
        // A hit marks the craft dead and tilts it to 300 degrees, and Space then gives a fall of
        // -20 instead of a climb.
        Assert.True(f5cam.dead);
        Assert.Equal(300f, player.transform.eulerAngles.z);
        Host.Press(KeyCode.Space); Host.Frame();
        Assert.Equal(-20f, player.GetComponent<Rigidbody2D>().velocity.y);
        EndsWithFlyExp("fly5", MinigameInformationUI.score, 60);
    }

    [Fact]
    public void BulletsWearObstaclesDownAndTheSixthTypeSendsThemBack()
    {
        Begin("fly5");
        f5cam game = Camera.main.GetComponent<f5cam>();
        Host.Frames(290);
        // After 290 frames the obstacle frequency has fallen to 0.96 and the obstacle speed has
        // risen to 0.04.
        Assert.Equal(0.96f, game.obstFrq, 3);
        Assert.Equal(0.04f, game.obstSPD, 3);
        // With a null name, find waits for any obstacle but "obstc6" that has more than 1 HP;
        // otherwise it waits for that name.
        System.Func<string, f5hit> find = n => { System.Func<f5hit, bool> fit = o => n == null ? o.name != "obstc6" && o.HP > 1 : o.name == n;
            Until(() => Fly5Scene.Obstacles().Any(fit)); return Fly5Scene.Obstacles().First(fit); };
        f5hit ob = find(null);
        int hp = (int)ob.HP;
        // A spawned obstacle starts with its template's HP; for "obstc6", Substring(5) gives "6",
        // so the template is "obst6".
        Assert.Equal(Named("obst" + ob.name.Substring(5)).GetComponent<f5obst>().HP, ob.HP);
        // Each bullet is destroyed on contact; the obstacle keeps scale 1 until the last bullet,
        // which shrinks it to 0, explodes at its x and drops it at -10.
        for (int i = 1; i <= hp; i++)
        {
            GameObject bullet = Object.Instantiate(Named("bullet0")); bullet.name = "bullet";
            Host.Trigger(bullet, ob.gameObject); Host.Frame();
            Assert.True(bullet == null);
            Assert.Equal(i == hp ? 0f : 1f, ob.transform.localScale.x);
        }
        Assert.Equal(ob.transform.position.x, Named("explosion(Clone)").transform.position.x, 1);
        Assert.Equal(-10f, ob.GetComponent<Rigidbody2D>().velocity.y);
        GameObject six = find("obstc6").gameObject, shot = Object.Instantiate(Named("bullet0"));
        shot.name = "bullet";
        shot.GetComponent<Rigidbody2D>().velocity = new Vector2(20, 0);
        // Type six sends a bullet back at -20 and loses no HP, staying at 200.
        Host.Trigger(shot, six); Host.Frame();
        Assert.Equal(-20f, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(200f, six.GetComponent<f5hit>().HP);
        // With rates of 1 and 5 per second, 70 frames push both values to their limits: frequency
        // 0.1 and speed 1.
        game.obstFrqDecPerSec = 1; game.obstSPDPerSec = 5; Host.Frames(70);
        Assert.Equal(0.1f, game.obstFrq); Assert.Equal(1f, game.obstSPD);
    }

    [Fact]
    public void PartsLeavingTheViewAreRemoved()
    {
        Begin("fly5");
        // Objects more than 10 past the view edge are removed: bullets on the right, obstacles and
        // coins on the left. Copies at 98% of that distance stay.
        float edge = aspectset.horzExtent + 10;
        GameObject[] gone = { Object.Instantiate(Named("bullet0")), Object.Instantiate(Named("obst1")), Object.Instantiate(Named("coinmaster")), Object.Instantiate(Named("bullet0")) };
        GameObject[] kept = { Object.Instantiate(Named("bullet0")), Object.Instantiate(Named("obst1")), Object.Instantiate(Named("coinmaster")) };
        float[] x = { edge + 0.1f, -edge - 0.1f, -edge - 0.1f };
        for (int i = 0; i < 3; i++) { gone[i].transform.position = new Vector3(x[i], 0, 0); kept[i].transform.position = new Vector3(x[i] * 0.98f, 0, 0); }
        // removeMe removes its object within the same two frames.
        gone[3].AddComponent<fly5animate>().removeMe();
        Host.Frames(2);
        Assert.True(gone.All(g => g == null) && kept.All(g => g != null));

        Begin("fly3");
        // A fly3 coin placed 9 units left of the view survives two frames but is gone 60 frames
        // later, while its "coindummy" template stays.
        GameObject coin = CoinSystem.createCoin(GameObject.Find("player"), Named("coindummy"), 1, false);
        coin.transform.position = new Vector3(-aspectset.horzExtent - 9, 0, 0);
        Host.Frames(2);
        Assert.True(coin != null);
        Host.Frames(60);
        Assert.True(coin == null && Named("coindummy") != null);
    }
}
