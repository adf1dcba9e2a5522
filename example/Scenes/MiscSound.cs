// Music and sound effects: a screen's music object (SoundBackground), a duck with its own quack
// (SoundBackground with supSound) and an NPC's voices (SoundEff, slot 6 left empty).
using System;
using UnityEngine;

namespace Example
{
    static class MiscSoundScenes
    {
        /// <summary>
        /// Puts a SoundBackground on a new object and gives it a clip of the given name and length
        /// in seconds. Both scenes call it with the object name "music", so each screen carries a
        /// music object of the same name.
        /// </summary>
        static SoundBackground Music(string name, string clip, float seconds)
        {
            SoundBackground s = Build.Obj(name).AddComponent<SoundBackground>();
            s.sound = new AudioClip(clip, seconds);
            return s;
        }

        [Scene("sound")]
        static void Sound()
        {
            Build.Camera();
            Music("music", "theme_town", 90);
            // The duck's SoundBackground gets supSound set and a lower volume of 0.3, so the play
            // can compare its source with the screen's music object.
            SoundBackground quack = Build.Sprite("duck").AddComponent<SoundBackground>();
            quack.supSound = true;
            quack.sound = new AudioClip("quack", 0.5f);
            quack.volume = 0.3f;
            // Only soundEff1 to soundEff5 get clips here; soundEff6 stays unassigned.
            SoundEff voice = Build.Obj("npcVoice").AddComponent<SoundEff>();
            voice.soundEff1 = new AudioClip("hello", 0.4f);
            voice.soundEff2 = new AudioClip("laugh", 0.4f);
            voice.soundEff3 = new AudioClip("question", 0.4f);
            voice.soundEff4 = new AudioClip("angry", 0.4f);
            voice.soundEff5 = new AudioClip("bye", 0.4f);
        }

        // Another screen with its own music.
        [Scene("soundRace")]
        static void SoundRace()
        {
            Build.Camera();
            Music("music", "theme_race", 60);
        }

        static void Say(string s) { Console.WriteLine(s); }

        static string Src(AudioSource a)
        {
            // A missing clip prints as "none" instead of throwing on clip.name.
            return (a.clip == null ? "none" : a.clip.name) + " playing=" + a.isPlaying + " volume=" + a.volume + " mute=" + a.mute;
        }

        /// <summary>
        /// Reads the object held in SoundBackground.me and also counts every SoundBackground in the
        /// scene, the duck's included. After a scene change the print shows which one is current
        /// and how many exist.
        /// </summary>
        static void ShowMusic(string when)
        {
            AudioSource m = SoundBackground.me.GetComponent<AudioSource>();
            Say(when + ": " + SoundBackground.me.name + " " + Src(m) + " loop=" + m.loop
                + " (SoundBackground objects: " + UnityEngine.Object.FindSceneObjectsOfType(typeof(SoundBackground)).Length + ")");
        }

        [Play("sound")]
        static void PlaySound()
        {
            Host.Frame();
            ShowMusic("title");

            SoundEff voice = GameObject.Find("npcVoice").GetComponent<SoundEff>();
            AudioSource vs = voice.GetComponent<AudioSource>();
            // The sequence mixes slots that have clips (1, 3, 5) with 7 and 9, which match no
            // field, and 6, whose field has no clip. Thirty frames between calls let each effect
            // run before the next print.
            foreach (int n in new[] { 7, 1, 3, 9, 6, 5 })
            {
                voice.Play(n);
                Say("voice Play(" + n + "): " + Src(vs) + " setting=" + PlayerPrefs.GetString("setting_sound_effects", "(none)"));
                Host.Frames(30);
            }
            // This is set only after the loop, so the calls above run with whatever the key
            // already held, printed as "(none)" when it is unset.
            PlayerPrefs.SetString("setting_sound_effects", "false");
            voice.Play(2);
            Say("effects off, Play(2): " + Src(vs));

            SoundBackground duck = GameObject.Find("duck").GetComponent<SoundBackground>();
            // One frame after Play lets the quack start before its source is printed; the 30
            // frames that follow let it run out, so the music can be compared during and after it.
            duck.Play();
            Host.Frame();
            Say("duck quacks: " + Src(duck.GetComponent<AudioSource>()));
            ShowMusic("while quacking");
            Host.Frames(30);
            ShowMusic("after the quack");

            foreach (string v in new[] { "false", "on" })
            {
                // The values are "false" and then "on". Each gets one frame before the music
                // source and the duck's source are printed.
                PlayerPrefs.SetString("setting_sound_music", v);
                Host.Frame();
                ShowMusic("setting_sound_music=" + v);
                Say("  duck " + Src(duck.GetComponent<AudioSource>()));
            }

            // Loads soundRace twice in a row and then sound, and compares the current music clip
            // reference before and after each load. This shows whether the clip is kept or swapped
            // for a repeated scene and for a changed one.
            foreach (string scene in new[] { "soundRace", "soundRace", "sound" })
            {
                AudioClip before = SoundBackground.me.GetComponent<AudioSource>().clip;
                Application.LoadLevel(scene);
                Host.Frames(2);
                ShowMusic("in " + Application.loadedLevelName + (SoundBackground.me.GetComponent<AudioSource>().clip == before ? " (same clip object)" : " (clip swapped)"));
            }
        }
    }
}
