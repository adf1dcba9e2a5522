// duckDrawing: ducks drawn from their saved parts (DuckSpriteManagement), a friend's duck built from the
// ducks' JSON (DuckSaveDataToJson), and one duck's animation, blinks, hurt eye, wing and costume.
using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// All four ducks start as bare Ducks.Duck objects, so every part they show comes from the
    /// spriteRefresh, changeSprite or JSON calls in PlayDrawing.
    /// </summary>
    static class DucksDrawing
    {
        [Scene("duckDrawing")]
        static void Drawing()
        {
            Build.Camera();
            Ducks.Assets();
            foreach (string n in new[] { "Duck A", "Duck B", "Npc Duck", "Empty Duck" }) Ducks.Duck(Build.Obj(n));
        }

        /// <summary>
        /// Duck A's animation control. PlayDrawing sets it before the first Step, and Step reads
        /// it, so Step must not run earlier.
        /// </summary>
        static DuckSpriteAnimationControl anim;

        static void Step(string what, int frames)
        {
            // frames may be 0, which prints the current state without advancing.
            Host.Frames(frames);
            GameObject b = GameObject.Find("Duck A/DuckAll/body");
            // Checked in the order eyeFront, eyeClose, eyeHurt, so "open" wins when eyeFront and
            // another eye are both active.
            string eyes = Shown(b, "eyeFront") ? "open" : Shown(b, "eyeClose") ? "closed" : Shown(b, "eyeHurt") ? "hurt" : "none";
            // Time, animation state, layer 0's normalized time, the control's iteration count, the
            // eye state and the wing on one line.
            Console.WriteLine(string.Format("t={0:0.00}s {1}: state {2}, time {3:0.00}, iteration {4}, eyes {5}, wing {6}",
                Time.time, what, anim.currentActingName, anim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime,
                anim.iteration, eyes, Shown(b, "wing") ? "shown" : "hidden"));
        }
        /// <summary>
        /// Uses activeSelf, so a part reads as shown by its own flag even if a parent object is
        /// inactive.
        /// </summary>
        static bool Shown(GameObject body, string part) { return body.transform.Find(part).gameObject.activeSelf; }


        [Play("duckDrawing")]
        static void PlayDrawing()
        {
            // Ducks.Three saves the three ducks that spriteRefresh and createJson then read.
            Ducks.Three();
            GameObject a = GameObject.Find("Duck A"), b = GameObject.Find("Duck B");
            a.GetComponent<DuckSpriteManagement>().spriteRefresh("0", 2f, 10);
            b.GetComponent<DuckSpriteManagement>().spriteRefresh("1", 0f, 20);
            GameObject.Find("Npc Duck").GetComponent<DuckSpriteManagement>().spriteRefresh("9999", 0f, 0);
            GameObject.Find("Empty Duck").GetComponent<DuckSpriteManagement>().spriteRefresh("5", 0f, 0);
            // One Look line per duck shows what each spriteRefresh call drew.
            foreach (string n in new[] { "Duck A", "Duck B", "Npc Duck", "Empty Duck" }) Console.WriteLine(Ducks.Look(GameObject.Find(n)));
            Console.WriteLine("Duck A scale " + a.transform.localScale.x + ", hat order " + a.GetComponentsInChildren<SpriteRenderer>()[7].sortingOrder);
            // The hat is changed on Duck B only. The following line prints the saved hat next to
            // it to compare the drawn hat with the save.
            b.GetComponent<DuckSpriteManagement>().changeSprite("1", DuckSpriteManagement.CustomSpriteList.hat, 3);
            Console.WriteLine("try hat 3 on Duck B: " + Ducks.Look(b) + " (saved hat still " + PlayerPrefs.GetInt("duckData2_hat") + ")");

            string json = DuckSaveDataToJson.createJson();
            Console.WriteLine("json: " + json);
            // "fb77_" is passed unchanged to both calls. Id 42 shows what Look prints when the id
            // is not in the JSON.
            Console.WriteLine("friend's duck 2: " + Ducks.Look(DuckSaveDataToJson.newDuckByJson(json, "2", "fb77_")));
            Console.WriteLine("friend's duck 42 (no such id): " + Ducks.Look(DuckSaveDataToJson.newDuckByJson(json, "42", "fb77_")));

            anim = a.GetComponent<DuckSpriteAnimationControl>();
            // Frame counts follow the labels' 60 frames per second: 150 frames is 2.5 s, and 60
            // frames is 1 s.
            Step("first frame", 1);
            DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.run);
            Step("setPlay run (loop)", 1);
            Step("2.5 s later", 150);
            DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.stand);
            Step("setPlay stand (seam after run)", 1);
            Step("run ends", 60);
            DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.jumpWing, 2);
            Step("setPlay jumpWing twice", 1);
            // A second jumpWing with count 5 is asked for while the two-time jumpWing is still
            // playing, to show whether it restarts or changes the iteration.
            DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.jumpWing, 5);
            Step("setPlay jumpWing again while playing", 1);
            Step("1 s", 60);
            Step("2 s", 60);
            Step("3 s", 60);
            DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.jumpWing, 1);
            Step("setPlay jumpWing once after the end", 1);
            anim.showHurtEye = true; anim.showWing = true;
            Step("hurt, wing", 1);
            anim.showHurtEye = false; anim.showWing = false;
            Step("not hurt", 1);
            GameObject eye = GameObject.Find("Duck A/DuckAll/body/eyeClose");
            int blinks = 0;
            // A blink is counted on each frame where eyeClose changes from inactive to active.
            // 1200 frames is the 20 s in the label.
            for (int i = 0; i < 1200; i++) { bool was = eye.activeSelf; Host.Frame(); if (!was && eye.activeSelf) blinks++; }
            Step(blinks + " blinks in 20 s", 0);
            anim.lockEyeBlinks = true;
            // 600 frames, 10 s, with blinks locked; the eye state printed after it shows the
            // result.
            Step("eyes locked, 10 s", 600);

            // For Duck A and Duck B, the costume is turned off and then on, with Look printed
            // after each change.
            foreach (GameObject d in new[] { a, b })
                foreach (bool on in new[] { false, true })
                {
                    d.GetComponent<DuckSpriteAnimationControl>().CostumeVisible(on);
                    Console.WriteLine("CostumeVisible(" + on + ") on " + d.name + ": " + Ducks.Look(d));
                }
        }
    }
}
