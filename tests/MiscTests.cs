/*
 * Exercises smaller game parts, each in its own scene: background music kept across level loads,
 * lowering and muting music through a settings key, numbered voice clips, sprite and mesh parallax
 * layers, and a helpers scene with a fade, key tracking, XML reading and the EA static helpers.
 * Each test starts a scene with Game.Start and then advances time with Host.Frame or Host.Frames
 * before reading component state, so every assertion depends on the frames stepped before it.
 * PlayerPrefs and the current directory are shared between tests, and the XML test puts the
 * directory back in a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests
{
    /// <summary>
    /// GameObject.Find returns null for an unknown name, so a missing object fails here with a
    /// NullReferenceException rather than an assertion message.
    /// </summary>
    static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    /// <summary>
    /// Reads the AudioSource on whatever object SoundBackground.me points at right now, so it
    /// follows that object across level loads.
    /// </summary>
    static AudioSource Music { get { return SoundBackground.me.GetComponent<AudioSource>(); } }
    static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
    /// <summary>
    /// Compares by distance under 1e-3 so that float rounding from the parallax factors does not
    /// fail exact equality.
    /// </summary>
    static void Near(float x, float y, float z, Vector3 v)
    {
        Assert.True((v - new Vector3(x, y, z)).magnitude < 1e-3f, "expected (" + x + ", " + y + ", " + z + "), got " + v);
    }
    static void StartSound()
    {
        Game.Start("sound");
        // One frame lets the scene's start-up code choose and start the music before any test
        // reads it.
        Host.Frame();
    }

    [Fact]
    public void MusicSurvivesLoadsAndSwapsOnlyForAnotherClip()
    {
        StartSound();
        GameObject main = SoundBackground.me;
        Assert.Equal("mainMusic", main.name);
        Assert.True(Music.isPlaying && Music.loop);
        Assert.Equal("theme_town", Music.clip.name);

        // Loading a level with a different theme keeps the same persistent object and swaps only
        // its clip, which is why the reference check below uses Assert.Same.
        Application.LoadLevel("soundRace");
        Host.Frames(2);
        Assert.Same(main, SoundBackground.me);
        Assert.Equal("theme_race", Music.clip.name);
        Assert.True(Music.isPlaying);

        // Reloading the level that is already playing keeps both the clip instance and the
        // hand-set 0.5 volume, so the same clip is not restarted or reset.
        AudioClip race = Music.clip;
        Music.volume = 0.5f;
        Application.LoadLevel("soundRace");
        Host.Frames(2);
        Assert.Same(race, Music.clip);
        Assert.Equal(0.5f, Music.volume);
        // The object named music is still found, but it yields no AudioSource.
        Assert.Null(Get<AudioSource>("music"));

        // Going back to a level with another clip swaps the theme and resets the volume from 0.5
        // to 1.
        Application.LoadLevel("sound");
        Host.Frames(2);
        Assert.Equal("theme_town", Music.clip.name);
        Assert.Equal(1f, Music.volume);
    }

    [Fact]
    public void SupSoundLowersTheMusicWhileItPlaysAndTheSettingMutesBoth()
    {
        StartSound();
        SoundBackground duck = Get<SoundBackground>("duck");
        AudioSource own = duck.GetComponent<AudioSource>();
        Assert.False(own.isPlaying);
        duck.Play();
        // After 25 frames the sound is playing and the music is held at 0.3, and ten frames later
        // the music is back at 1, so the lowering lasts only while the sound plays.
        Host.Frames(25);
        Assert.True(own.isPlaying);
        Assert.Equal(0.3f, Music.volume);
        Host.Frames(10);
        Assert.Equal(1f, Music.volume);

        // The setting is read every frame: false mutes both sources, while no unmutes them.
        PlayerPrefs.SetString("setting_sound_music", "false");
        Host.Frame();
        Assert.True(Music.mute && own.mute);
        PlayerPrefs.SetString("setting_sound_music", "no");
        Host.Frame();
        Assert.False(Music.mute || own.mute);
        // With the key deleted, a mute set by hand is left as it is, so a missing key does not
        // force the sound on.
        Music.mute = true;
        PlayerPrefs.DeleteKey("setting_sound_music");
        Host.Frame();
        Assert.True(Music.mute);
    }

    [Fact]
    public void SoundEffPlaysTheChosenOrThePreviousClipUnlessSilenced()
    {
        StartSound();
        SoundEff voice = Get<SoundEff>("npcVoice");
        AudioSource a = voice.GetComponent<AudioSource>();
        // 7 is outside the numbered clips, so no clip is set and nothing plays; the effects
        // setting already reads true at this point.
        voice.Play(7);
        Assert.Null(a.clip);
        Assert.False(a.isPlaying);
        Assert.Equal("true", PlayerPrefs.GetString("setting_sound_effects"));

        string[] names = { "hello", "laugh", "question", "angry", "bye" };
        for (int n = 1; n <= 5; n++)
        {
            voice.Play(n);
            Assert.Equal(names[n - 1], a.clip.name);
            Assert.True(a.isPlaying);
        }
        // 0 and 6 are also outside the 1 to 5 range, so the source keeps the last clip, bye,
        // instead of being cleared.
        voice.Play(0);
        voice.Play(6);
        Assert.Equal("bye", a.clip.name);

        // Both false and yes silence the effect, unlike the music setting above where no unmuted
        // it. The source is stopped first so that isPlaying reflects only this Play call.
        foreach (string off in new[] { "false", "yes" })
        {
            a.Stop();
            PlayerPrefs.SetString("setting_sound_effects", off);
            voice.Play(2);
            Assert.False(a.isPlaying);
        }
    }

    [Fact]
    public void SpriteLayersFollowTheCameraAndGainATileForEachPassedOne()
    {
        Game.Start("parallax");
        Host.Frame();
        ExtraAnimationBG bg = Get<ExtraAnimationBG>("Background");
        Transform cam = Camera.main.transform;
        Assert.Equal(4, bg.BG1_count); // an 8-wide tile over a 17.8-wide view, plus one
        Assert.Equal(9, Get<SpriteRenderer>("trees/bg2_1").sortingOrder);

        // Each layer is placed at the camera position times its factor: ground 0 stays at the
        // origin, trees 0.3 give (12, 1, -10) × 0.3 = (3.6, 0.3, -3), and sky 0.9 gives (10.8,
        // 0.9, -9).
        cam.position = new Vector3(12, 1, -10);
        Host.Frame();
        Near(0, 0, 0, At("ground"));
        Near(3.6f, 0.3f, -3, At("trees"));
        Near(10.8f, 0.9f, -9, At("sky"));
        Assert.Equal(4, bg.BG1_count);

        cam.position = new Vector3(13.5f, 1, -10); // the first ground tile's right edge (4) leaves the view (left edge 4.6)
        Host.Frame();
        // The passed tile is destroyed, the first-tile pointer moves to bg1_2, and a fifth tile is
        // added four tile widths (4 × 8) along, at x 32.
        Assert.Equal(5, bg.BG1_count);
        Assert.Null(GameObject.Find("ground/bg1_1"));
        Assert.Equal("bg1_2", bg.currentFirstObj_layer1.name);
        Near(32, -4, 0, At("ground/bg1_5"));

        // While paused, neither tiling nor following runs: trees stay at 0.3 × 13.5 = 4.05, the
        // last unpaused camera x.
        bg.pause = true;
        cam.position = new Vector3(40, 1, -10);
        Host.Frame();
        Assert.Equal(5, bg.BG1_count);
        Near(4.05f, 0.3f, -3, At("trees"));
    }

    [Fact]
    public void MeshLayersKeepTheirDepthShiftAndYRules()
    {
        Game.Start("parallaxSvg");
        Host.Frame();
        ExtraAnimationBG_SVG bg = Get<ExtraAnimationBG_SVG>("Background");
        // The mesh layers start with no fourth-layer tiles, and the third layer's first tile sits
        // at depth z 12.
        Assert.Equal(0, bg.BG4_count);
        Near(1, 0, 12, At("hills/bg3_1"));

        Camera.main.transform.position = new Vector3(20, 5, -10);
        Host.Frame();
        // With locky on, ground, trees and sky take the camera's y of 5, and their x values are
        // spaced 6 apart (1, 7, 13, 19).
        Near(1, 5, 0, At("ground"));
        Near(7, 5, 0, At("trees"));
        Near(13, 3, 0, At("hills")); // pinned to 0, then held within 2 of the camera
        Near(19, 5, 0, At("sky"));
        Assert.Equal(5, bg.BG1_count);
        Near(33, 5, 10, At("ground/bg1_5"));

        bg.locky = false;
        Camera.main.transform.position = new Vector3(20, -3, -10);
        Host.Frame();
        // With locky off, ground and hills drop back to y 0, while the sky still takes the
        // camera's y.
        Near(1, 0, 0, At("ground"));
        Near(13, 0, 0, At("hills"));
        Near(19, -3, 0, At("sky")); // lockylayer4
    }

    /// <summary>
    /// Reads a non-public instance string field through reflection; a misspelt field name makes
    /// GetField return null and the call throw.
    /// </summary>
    static string Private(Component c, string field)
    {
        return (string)c.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
    }

    [Fact]
    public void HelpersSceneFadesReadsKeysReshapesAndLogs()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory); // the game's folder, as the example runs
        Game.Start("helpers");
        Image fade = Get<Image>("Canvas/fade");
        // The fade's alpha holds at 1 for 15 frames, drops to about half on the next frame, and
        // reaches 0 by frame 141, when the image is also scaled to zero.
        Host.Frames(15);
        Assert.Equal(1f, fade.color.a);
        Host.Frame();
        Assert.InRange(fade.color.a, 0.49f, 0.5f);
        Host.Frames(125);
        Assert.Equal(0f, fade.color.a);
        Assert.Equal(Vector3.zero, fade.transform.localScale);

        // Both exact lines must appear in the log that the helpers scene writes while it runs.
        Assert.Contains("1", Host.log);
        Assert.Contains("3ada2ab0161369d25d76e5180b1a9fc0", Host.log);
        // The terrain path becomes a 4-unit square, listed from the origin in this vertex order.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 4), new Vector2(4, 4), new Vector2(4, 0) }, Get<Ferr2D_Path>("terrain").pathVerts);
        TestReadXml xml = Get<TestReadXml>("npcList");
        Assert.Equal("Shop Keeper", Private(xml, "npcName"));
        Assert.Equal("shop", Private(xml, "npcType"));

        KeyBoardCtrl kb = Get<KeyBoardCtrl>("keyboard");
        // Presses take effect only on the next frame. The tracked dictionary holds just the two
        // arrow keys, so Space adds no entry and Count stays 2.
        Host.Press(KeyCode.RightArrow);
        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.True(kb.key[KeyCode.RightArrow]);
        Assert.False(kb.key[KeyCode.LeftArrow]);
        Host.Press(KeyCode.LeftArrow);
        Host.Release(KeyCode.RightArrow);
        Host.Frame();
        Assert.False(kb.key[KeyCode.RightArrow]);
        Assert.True(kb.key[KeyCode.LeftArrow]);
        Assert.Equal(2, kb.key.Count);
    }

    [Fact]
    public void TestReadXmlKeepsTheLastNpcAndNullForAMissingAttribute()
    {
        string was = Directory.GetCurrentDirectory();
        string dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // The npc element without npcType comes last, so it overwrites both fields: the name
            // becomes C and the missing attribute reads back as null. The other element is
            // skipped.
            File.WriteAllText(Path.Combine(dir, "information.xml"), "<information><npc name=\"A\" npcType=\"shop\"/><other name=\"B\"/><npc name=\"C\"/></information>");
            Directory.SetCurrentDirectory(dir);
            Game.Start("helpers");
            Host.Frame();
            TestReadXml xml = Get<TestReadXml>("npcList");
            Assert.Equal("C", Private(xml, "npcName"));
            Assert.Null(Private(xml, "npcType"));
        }
        finally
        {
            // Restoring the directory before deleting it keeps later tests from running inside a
            // removed folder.
            Directory.SetCurrentDirectory(was);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void EasyAccessChangesOneThingAndKeepsTheRest()
    {
        Game.Start("helpers");
        Host.Frame();
        GameObject duck = GameObject.Find("duck");
        duck.transform.localScale = new Vector3(2, 1, 1);
        // With x scale 2, the reported size is (4, 1.5), so the size includes the transform's
        // scale.
        Assert.Equal(new Vector2(4, 1.5f), EA.G0_getSize(duck));
        Assert.Equal("player", EA.G1_GetTag(duck));

        // Setting one speed axis keeps the other, so setting Y and then X yields (3, -1).
        EA.G0_setSpeedY(duck, -1);
        EA.G0_setSpeedX(duck, 3);
        Assert.Equal(new Vector2(3, -1), EA.G0_getSpeed(duck));
        Host.Frames(60);
        // After 60 frames the duck has moved by exactly its speed vector, starting from the
        // origin.
        Near(3, -1, 0, duck.transform.position);

        EA.G0_setPosition(duck, -2, 1);
        Near(-2, 1, 0, duck.transform.position);

        // Rotation adds to the current angle: 30 then 15 gives 45.
        EA.G0_setRotation(duck, 30);
        EA.G0_setRotation(duck, 15);
        Assert.Equal(45f, duck.transform.eulerAngles.z, 3);

        EA.G0_setColor(duck, 1, 0.8f, 0, 1);
        // Alpha changes only the fourth channel of the colour set just before.
        EA.G0_setAlpha(duck, 0.5f);
        Assert.Equal(new Color(1, 0.8f, 0, 0.5f), duck.GetComponent<SpriteRenderer>().color);

        // The expected 5 fits the line through (0, 1) and (4, 9) read at x = 2: 1 + 8 × 2 / 4 = 5.
        Assert.Equal(5f, EA.G0_FindLinear(0, 1, 4, 9, 2));
    }
}
