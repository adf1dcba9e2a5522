// The tournament and its races: the set-up screen (tournamentselect), the team name (tournamentname), the
// race scenes area_<n>_run_<m>, the race result (raceresult) and the tournament result (tournamentresult).
// The towns are another job's: Town() plays the part of a town's tournament or race object.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class TournamentScenes
    {
        static void Say(string s) { Console.WriteLine("> " + s); }

        /// <summary>
        /// Builds the three run scene names of an area; Runs(2) gives area_2_run_1, area_2_run_2
        /// and area_2_run_3.
        /// </summary>
        public static string[] Runs(int area) { return new[] { 1, 2, 3 }.Select(m => "area_" + area + "_run_" + m).ToArray(); }

        // ---- what the player has and what the town hands over ----

        /// <summary>Saves a duck as the creation screen does: DuckCreator's currentSelect* fields, then
        /// saveToPlayerPrefs. exp goes into every race type.</summary>
        public static void SaveDuck(string name, int look, int exp)
        {
            DuckCreator.currentSelectName = name;
            // Hair, eye and texture all take the look number. Hat is look % 3 and costume is look
            // % 2, so look 4 gives hat 1 and costume 0.
            DuckCreator.currentSelectHair = DuckCreator.currentSelectEye = DuckCreator.currentSelectTexture = look;
            DuckCreator.currentSelectHat = look % 3;
            DuckCreator.currentSelectcostume = look % 2;
            DuckCreator.currentSelectBodyColor = "#FFD700";
            DuckCreator.currentSelectEyecolor = "#000000";
            DuckCreator.currentSelecttextureColor = "FF8800";
            // The same exp value goes into all six experience fields.
            DuckCreator.currentExpRun = DuckCreator.currentExpSwim = DuckCreator.currentExpClimb = exp;
            DuckCreator.currentExpFly = DuckCreator.currentExpJump = DuckCreator.currentExpInt = exp;
            DuckCreator.saveToPlayerPrefs();
        }

        /// <summary>Four saved ducks of levels 11, 5, 7 and 2 (race speeds 3.0, 2.4, 2.6 and 2.1).</summary>
        public static void SaveDucks()
        {
            // loadData runs before the four saves; the saves then go in the order Puddles,
            // Quackers, Waddle, Mallory.
            DuckCreator.loadData();
            SaveDuck("Puddles", 1, 2750);
            SaveDuck("Quackers", 2, 500);
            SaveDuck("Waddle", 3, 1250);
            SaveDuck("Mallory", 4, 50);
        }

        /// <summary>The town's tournament (or race) object: its Start set currentindex 0 and the ranks to 6, the
        /// town's Start set comefromtown, its button calls applylist and applydata; the town, the quest index and
        /// the rewards go to raceres as questdetector hands them for a race object. NPC j has level level+2(j-1).</summary>
        public static void Town(string town, string[] runs, int racers, int level, params string[] items)
        {
            // The object carries both tournamentlist and tournamentducksetting. Each run gets its
            // own mapparam with one duckparam per racer.
            GameObject t = Host.Prefab("tournament", typeof(tournamentlist), typeof(tournamentducksetting));
            t.GetComponent<tournamentlist>().runlist = runs;
            tournamentducksetting s = t.GetComponent<tournamentducksetting>();
            s.map = new tournamentducksetting.mapparam[runs.Length];
            for (int r = 0; r < runs.Length; r++)
            {
                s.map[r] = new tournamentducksetting.mapparam { duck = new tournamentducksetting.duckparam[racers] };
                for (int j = 0; j < racers; j++)
                {
                    // With level 4 and 5 racers, j = 0 to 4 gives 2, 4, 6, 8, 10. With level 12
                    // and 2 racers it gives 10 and 12. The same value goes into all six stats.
                    float l = level + 2 * (j - 1);
                    s.map[r].duck[j] = new tournamentducksetting.duckparam { run = l, swim = l, climb = l, fly = l, jump = l, intel = l };
                }
            }
            // Both Start methods run before applylist and applydata, in the order the note above
            // gives for the town.
            Host.Call(t.GetComponent<tournamentlist>(), "Start");
            Host.Call(s, "Start");
            t.GetComponent<tournamentlist>().applylist();
            s.applydata();
            ScrollByPointer.comefromtown = true;
            raceres.town = town;
            // The quest index is the last character of the first run's name, so "area_1_run_1"
            // gives "1". Names with a run number of two digits would keep only the final digit.
            raceres.index = runs[0].Substring(runs[0].Length - 1);
            itemlist.items = items;
        }

        // ---- the user's steps, shared by the plays and the tests ----

        /// <summary>A fresh game: four saved ducks, town1's tournament chosen, the set-up screen open.</summary>
        public static void ToSelect()
        {
            // Saves come first so that hasIndexSave finds four ducks when the set-up scene builds.
            SaveDucks();
            Town("town1", Runs(1), 5, 4);
            Host.LoadScene("tournamentselect");
            Host.Frame();
        }

        /// <summary>Drags saved duck s's picture to the screen point and lets go there.</summary>
        public static void DragTo(int s, float x, float y)
        {
            // Points the mouse at the target first, then calls Drag and DropOn, so DropOn reads
            // the pointer at the drop point.
            TournamentDuckImageMove m = GameObject.Find("Drag Duck " + s).GetComponent<TournamentDuckImageMove>();
            Host.MouseAt(new Vector3(x, y, 0));
            m.Drag();
            m.DropOn();
        }

        public static void Drop(int s, int slot)
        {
            // Uses the slot's world position, which on this screen-space canvas is its screen
            // point.
            Vector3 p = GameObject.Find("select" + slot).transform.position;
            DragTo(s, p.x, p.y);
        }

        /// <summary>The set-up done: Puddles, Quackers and Waddle in the slots, then B Start (the team name screen).</summary>
        public static void ToName()
        {
            ToSelect();
            // Saved ducks 0, 1 and 2 go to slots 0, 1 and 2. Mallory (saved duck 3) is left out.
            for (int i = 0; i < 3; i++) Drop(i, i);
            UnityEngine.Object.FindObjectOfType<tournamentbotton>().teamname();
            Host.Frames(2);
        }

        /// <summary>The team name accepted: the first race loaded and started.</summary>
        public static void ToRace()
        {
            ToName();
            UnityEngine.Object.FindObjectOfType<tournamentbotton>().startrace();
            Host.Frames(2);
        }

        /// <summary>Plays the race to its result: boost (once the countdown is over) or not.</summary>
        public static void RunRace(bool boost, bool talk = false)
        {
            string race = Application.loadedLevelName;
            while (RunChecker.delaystart > 0) Host.Frame();
            if (boost) UnityEngine.Object.FindObjectOfType<raceui>().pndown();
            // Plays at most 3000 frames, ending early as soon as the loaded scene is no longer the
            // race. With talk on, every 60th frame prints each racer's x to one decimal.
            for (int f = 0; f < 3000 && Application.loadedLevelName == race; f++)
            {
                if (talk && f % 60 == 0) Say("run " + f / 60 + "s: " + string.Join(", ", Racers().Select(r => r.name + " x=" + r.transform.position.x.ToString("0.0"))));
                Host.Frame();
            }
            // One more frame after leaving the race, before callers read the scene that replaced
            // it.
            Host.Frame();
        }

        public static PlayerClass[] Racers() { return UnityEngine.Object.FindSceneObjectsOfType(typeof(PlayerClass)).Cast<PlayerClass>().ToArray(); }

        // ---- art: the duck drawing and its part sprites ----

        static GameObject Part(string name, GameObject parent, bool asset, params Type[] types)
        {
            // Asset parts come from Host.Prefab and others are plain GameObjects. Both are
            // parented with worldPositionStays false, so they keep their local placement under the
            // parent.
            GameObject go = asset ? Host.Prefab(name, types) : new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>The duck drawing (the prefab duck_animator/_pref/DuckMaster): its parts under DuckAll/body.</summary>
        public static GameObject Duck(string name, bool asset, GameObject parent = null)
        {
            GameObject duck = Part(name, parent, asset, typeof(Animator), typeof(DuckSpriteManagement), typeof(DuckSpriteAnimationControl));
            // The chain is duck, then DuckAll, then body. Body gets a sprite, and the nine parts
            // hang under it.
            GameObject body = Part("body", Part("DuckAll", duck, asset), asset, typeof(SpriteRenderer));
            body.GetComponent<SpriteRenderer>().sprite = new Sprite("body", 1, 1);
            foreach (string p in new[] { "hair", "eyeFront", "eyeBack", "textureBody", "hat", "costume", "eyeClose", "eyeHurt", "wing" })
                Part(p, body, asset, typeof(SpriteRenderer));
            DuckSpriteAnimationControl a = duck.GetComponent<DuckSpriteAnimationControl>();
            // The lookup works only because all the parts were created under body just above. A
            // renamed or missing part makes Find return null and .gameObject throw.
            Func<string, GameObject> f = p => body.transform.Find(p).gameObject;
            a.eyeFront = f("eyeFront"); a.eyeBack = f("eyeBack"); a.eyeClose = f("eyeClose"); a.eyeHurt = f("eyeHurt"); a.wing = f("wing");
            return duck;
        }

        static void DuckArt()
        {
            // Registers 30 sprites, five kinds times six numbers, at paths such as
            // duck_animator/hat/hat0 up to duck_animator/hat/hat5.
            foreach (string k in new[] { "hair", "eye", "texture", "hat", "costume" })
                for (int n = 0; n < 6; n++) Resources.Register("duck_animator/" + k + "/" + k + n, new Sprite(k + n, 1, 1));
        }

        /// <summary>What a duck drawing shows: its part sprites ("-" for a hidden part) and body colour.</summary>
        public static string Look(GameObject duck)
        {
            Transform body = duck.transform.Find("DuckAll/body");
            // A disabled body renderer means the drawing shows no duck. Otherwise each part prints
            // its sprite's name, "-" when the part is inactive and nothing when its sprite is
            // null.
            if (!body.GetComponent<SpriteRenderer>().enabled) return "(empty)";
            return string.Join(" ", new[] { "hair", "eyeFront", "textureBody", "hat", "costume" }
                .Select(p => body.Find(p).gameObject.activeSelf ? body.Find(p).GetComponent<SpriteRenderer>().sprite?.name : "-"))
                + " body " + body.GetComponent<SpriteRenderer>().color;
        }

        // ---- the scenes ----

        [Scene("tournamentselect")]
        static void Select()
        {
            DuckArt();
            Build.Camera();
            for (int i = 1; i <= 6; i++)
            {
                // Each saved duck stands before its own camera, which renders it onto the texture "duck<slot>".
                GameObject cam = Build.Obj("Camera Focus Duck " + i, null, 100 * i, 100);
                cam.AddComponent<Camera>();
                Build.Sprite("BG_Duck_Available_Shadow" + i, 1, 0.3f, null, 100 * i, 99.5f);
                if (DuckCreator.hasIndexSave(i - 1)) Duck("DuckMaster", false, cam).GetComponent<DuckSpriteManagement>().spriteRefresh("" + (i - 1), 0, 0);
            }
            // Screen-space canvas: a UI object's position is its screen point.
            GameObject canvas = Build.Ui("Canvas", null, 640, 360);
            for (int i = 0; i < 3; i++)
                Build.Ui("select" + i, canvas, -250 + 250 * i, 120).AddComponent<Image>().rectTransform.sizeDelta = new Vector2(150, 150);
            // Stops at the first missing save, so only saves numbered without a gap from 0 get
            // pictures. Four ducks give pictures at x 265, 415, 565 and 715, y 210.
            for (int s = 0; s < 6 && DuckCreator.hasIndexSave(s); s++)
            {
                Texture2D tex = new Texture2D(256, 256) { name = "duck" + s };
                GameObject pic = Build.Ui("Duck " + s, canvas, -375 + 150 * s, -150);
                pic.AddComponent<RawImage>().texture = tex;
                GameObject drag = Build.Ui("Drag Duck " + s, canvas, -375 + 150 * s, -150);
                drag.AddComponent<RawImage>().texture = tex;
                // The drag picture lies over its own still picture with the same texture, and the
                // mover keeps the still one in duckM.
                drag.AddComponent<TournamentDuckImageMove>().duckM = pic;
            }
            // B Start is built with an x scale of 0; Slots() prints that scale.
            Build.Text("Text", Build.Ui("B Start", canvas, 0, -300), "START").transform.parent.localScale = new Vector3(0, 1, 1);
            Build.Text("Text", Build.Ui("B Back", canvas, -550, 300), "BACK");
            GameObject t = Build.Obj("tournament");
            t.AddComponent<tournamentlist>();
            t.AddComponent<tournamentducksetting>();
            t.AddComponent<tournamentbotton>();
        }

        [Scene("tournamentname")]
        static void Name()
        {
            DuckArt();
            Build.Camera();
            // Three drawings d1, d2 and d3 at x -3, 0 and 3.
            for (int i = 1; i <= 3; i++) Duck("d" + i, false).transform.position = new Vector3(-6 + 3 * i, 0, 0);
            GameObject canvas = Build.Ui("Canvas", null, 640, 360);
            Build.Ui("teamname", canvas, 0, -200).AddComponent<InputField>();
            Build.Text("Text", Build.Ui("B Race", canvas, 0, -300), "RACE!");
            GameObject t = Build.Obj("tournament name");
            t.AddComponent<tournamentname>();
            t.AddComponent<tournamentbotton>();
        }

        [Scene("area_1_run_1"), Scene("area_1_run_2"), Scene("area_1_run_3"), Scene("area_2_run_1"), Scene("area_2_run_2"), Scene("area_2_run_3")]
        [Scene("area_3_run_1"), Scene("area_3_run_2"), Scene("area_3_run_3"), Scene("area_4_run_1"), Scene("area_4_run_2"), Scene("area_4_run_3")]
        [Scene("area_5_run_1"), Scene("area_5_run_2"), Scene("area_5_run_3"), Scene("area_6_run_1"), Scene("area_6_run_2"), Scene("area_6_run_3")]
        static void Race()
        {
            DuckArt();
            Build.Camera().gameObject.AddComponent<CameraClass>();
            Build.Obj("player", null, 0, -2);
            Build.Sprite("finish line", 0.2f, 8, null, 12, 0).AddComponent<RunChecker>();
            Build.Obj("race").AddComponent<tournamentMultiduck>();
            GameObject ui = Build.Ui("Race UI");
            ui.AddComponent<raceui>();
            Build.Text("Text", Build.Ui("Quit Comfirmation Panel", ui, 0, -800), "QUIT THE RACE?");
            Build.Text("Text", Build.Ui("Out of Energy Panel", ui, 0, -800), "OUT OF ENERGY");
            // The racer prefab, the duck drawing and the boost effect are registered under the
            // resource paths the race loads by name.
            GameObject racer = Host.Prefab("player", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerClass));
            racer.GetComponent<SpriteRenderer>().sprite = new Sprite("racer", 1, 1);
            Resources.Register("tounament prf/player", racer);
            Resources.Register("duck_animator/_pref/DuckMaster", Duck("DuckMaster", true));
            Resources.Register("tounament prf/vfx_boost", Host.Prefab("vfx_boost", typeof(SpriteRenderer)));
            // The first run of each area has the area's trainer standing by; the area 5 races have the boss.
            if (Application.loadedLevelName.EndsWith("run_1")) Duck("DuckMaster", false).transform.position = new Vector3(-3, 3, 0);
            if (Application.loadedLevelName.StartsWith("area_5")) Duck("boss", false).transform.position = new Vector3(-3, -3, 0);
        }

        [Scene("raceresult")]
        static void RaceResult()
        {
            Build.Camera();
            GameObject canvas = Build.Ui("Canvas");
            Build.Text("Text Position", canvas);
            Build.Text("Text Result", canvas);
            Build.Text("Text", Build.Ui("Im Coin", canvas), "0");
            // Five cameras, "Camera (0)" to "Camera (4)". The race result play prints each one
            // that has a child drawing.
            for (int i = 0; i < 5; i++) Build.Obj("Camera (" + i + ")").AddComponent<Camera>();
            raceres r = Build.Obj("race result").AddComponent<raceres>();
            // The win and lose sounds are separate prefabs, each with its own two-second clip.
            r.winsound = Host.Prefab("win sound", typeof(AudioSource));
            r.winsound.GetComponent<AudioSource>().clip = new AudioClip("win", 2);
            r.losesound = Host.Prefab("lose sound", typeof(AudioSource));
            r.losesound.GetComponent<AudioSource>().clip = new AudioClip("lose", 2);
        }

        [Scene("tournamentresult")]
        static void TournamentResult()
        {
            Build.Camera();
            GameObject canvas = Build.Ui("Canvas");
            // Four team texts, "Text Team 1" to "Text Team 4".
            for (int c = 1; c < 5; c++) Build.Text("Text Team " + c, canvas);
            Build.Obj("tournament result").AddComponent<tournamentres>();
        }

        // ---- the user's part ----

        static string Slots()
        {
            // Shows the slot contents from TournamentDuckImageMove.duckindex and the start
            // button's x scale, which the play prints after each drop.
            return "slots " + string.Join(",", TournamentDuckImageMove.duckindex) + ", B Start scale x " + GameObject.Find("B Start").transform.localScale.x;
        }

        [Play("tournamentselect")]
        static void PlaySelect()
        {
            ToSelect();
            Say("saved ducks: " + string.Join(", ", DuckCreator.duckGroupData.ToArray().Select(id => PlayerPrefs.GetString("duckData" + id + "_name"))));
            // The point (640, 250) lies below slot 1, whose 150-pixel square centred at (640, 480)
            // spans y 405 to 555, so the drop is inside no slot square.
            DragTo(3, 640, 250);
            Say("Mallory dropped between the slots: " + Slots());
            // Mallory goes to slot 0 and Puddles is then dropped on the same slot, so the print
            // shows what a second drop onto a filled slot does.
            Drop(3, 0);
            Say("Mallory on slot 0: " + Slots());
            Drop(0, 0);
            Say("Puddles on the filled slot 0: " + Slots());
            Drop(1, 1);
            Say("Quackers on slot 1: " + Slots());
            Drop(2, 2);
            // The shadow print joins the numbers of the shadows whose renderer is still enabled,
            // for example "1234".
            Say("Waddle on slot 2: " + Slots() + ", shadows shown " + string.Concat(Enumerable.Range(1, 6).Where(i => GameObject.Find("BG_Duck_Available_Shadow" + i).GetComponent<SpriteRenderer>().enabled)));
            UnityEngine.Object.FindObjectOfType<tournamentbotton>().teamname();
            Host.Frame();
        }

        [Play("tournamentname")]
        static void PlayName()
        {
            ToName();
            for (int i = 1; i <= 3; i++) Say("d" + i + ": " + Look(GameObject.Find("d" + i)));
            InputField field = GameObject.Find("teamname").GetComponent<InputField>();
            tournamentbotton b = UnityEngine.Object.FindObjectOfType<tournamentbotton>();
            Say("offered team name: " + field.text);
            // Prints the offered name, asks for another and then types a fixed name, so startrace
            // reads "Pond Rockets" from the field.
            b.randomname();
            Say("another: " + field.text);
            field.text = "Pond Rockets";
            b.startrace();
            Host.Frame();
            // duck[1] of the first map was built by Town with level 4 + 2×(1-1) = 4.
            Say("team " + tournamentbotton.currentteam + ", race 1 at index " + tournamentlist.currentindex + ", NPC 1 run speed " + tournamentducksetting.currentmapdata[0].duck[1].run);
        }

        [Play("area_1_run_1")]
        static void PlayTournamentRace()
        {
            ToRace();
            foreach (PlayerClass r in Racers()) Say(r.name + " (" + r.playername + "): " + Look(r.picture));
            raceui ui = UnityEngine.Object.FindObjectOfType<raceui>();
            // The first boost is pressed while the countdown still runs. RunRace later boosts
            // again once it is over.
            ui.pndown();
            Say("boost during the countdown: speed-up " + raceui.racespeedup);
            ui.townClick();
            // The countdown is read before and after 60 frames with the quit panel open, and the
            // time scale is printed alongside, so the print shows whether the countdown moved.
            float left = RunChecker.delaystart;
            Host.Frames(60);
            Say("quit panel at y " + GameObject.Find("Quit Comfirmation Panel").transform.localPosition.y + ", time scale " + Time.timeScale + ", countdown " + left + " -> " + RunChecker.delaystart);
            ui.cancelClick();
            Say("cancel: panel at y " + GameObject.Find("Quit Comfirmation Panel").transform.localPosition.y + ", time scale " + Time.timeScale);
            RunRace(true, true);
            Say("boost after the countdown: speed-up " + raceui.racespeedup + ", place " + tournamentducksetting.teamrank[0]);
        }

        // A single race from the town's race object, as the friend race goes: the duck chosen in the duck select,
        // getnextrace, then the race scene.
        [Play("area_1_run_2"), Play("area_1_run_3"), Play("area_2_run_1"), Play("area_2_run_2"), Play("area_2_run_3"), Play("area_3_run_1")]
        [Play("area_3_run_2"), Play("area_3_run_3"), Play("area_4_run_1"), Play("area_4_run_2"), Play("area_4_run_3"), Play("area_5_run_1")]
        [Play("area_5_run_2"), Play("area_5_run_3"), Play("area_6_run_1"), Play("area_6_run_2"), Play("area_6_run_3")]
        static void PlaySingleRace()
        {
            string scene = Application.loadedLevelName;
            SaveDucks();
            // scene[5] is the area digit ("area_3_run_2" gives '3', so town3). It is a one-run
            // town with two racers of levels 10 and 12 and the rewards key1, ticket2 and 120.
            Town("town" + scene[5], new[] { scene }, 2, 12, "key1", "ticket2", "120");
            // Save index "1" picks Quackers, the second saved duck.
            DuckManagement.selectSaveIndex = "1";
            // Area 5 holds the boss race; nothing in these files sets the flag (a cut-scene before it would).
            raceres.boss = scene[5] == '5';
            // getnextrace names the scene to load, which here is the only run in the list.
            Host.LoadScene(tournamentlist.getnextrace());
            Host.Frame();
            foreach (PlayerClass r in Racers()) Say(r.name + ": " + r.picture.name + " " + Look(r.picture));
            RunRace(true, true);
            Say("place " + tournamentducksetting.teamrank[0] + ", next town load " + raceres.town);
            UnityEngine.Object.FindObjectOfType<raceres>().conclick();
            Host.Frame();
        }

        [Play("raceresult")]
        static void PlayRaceResult()
        {
            ToRace();
            // These items replace the ones Town set, before the race's result is worked out.
            itemlist.items = new[] { "key1", "ticket1", "150" };
            // The first race runs without a boost and the second, after continuing, with one, so
            // the two coin prints can be compared.
            RunRace(false);
            Say("position " + GameObject.Find("Text Position").GetComponent<Text>().text + ", coins won " + GameObject.Find("Im Coin/Text").GetComponent<Text>().text + ", saved coins " + PlayerPrefs.GetFloat("coin") + ", key1 " + PlayerPrefs.GetString("key1") + ", ticket1 " + PlayerPrefs.GetString("ticket1"));
            for (int i = 0; i < 5; i++)
            {
                Transform cam = GameObject.Find("Camera (" + i + ")").transform;
                if (cam.childCount > 0) Say("Camera (" + i + ") at " + cam.position + ": " + Look(cam.GetChild(0).gameObject));
            }
            UnityEngine.Object.FindObjectOfType<raceres>().conclick();
            Host.Frame();
            Say("continue: " + Application.loadedLevelName + ", index " + tournamentlist.currentindex);
            RunRace(true);
            Say("second win (boost): coins won " + GameObject.Find("Im Coin/Text").GetComponent<Text>().text + ", saved coins " + PlayerPrefs.GetFloat("coin"));
        }

        [Play("tournamentresult")]
        static void PlayTournamentResult()
        {
            ToRace();
            for (int race = 0; race < 3; race++)
            {
                // Only the second of the three races (race == 1) is boosted. Two frames after each
                // continue let the next scene start before the following race.
                RunRace(race == 1);
                Say("race " + (race + 1) + ": " + GameObject.Find("Text Position").GetComponent<Text>().text + " " + GameObject.Find("Text Result").GetComponent<Text>().text);
                UnityEngine.Object.FindObjectOfType<raceres>().conclick();
                Host.Frames(2);
            }
            Say("ranks " + string.Join(",", tournamentducksetting.teamrank) + ", town1Quest4 " + PlayerPrefs.GetString("town1Quest4"));
            Game.Show();
            UnityEngine.Object.FindObjectOfType<tournamentres>().backtotown();
            Host.Frame();
        }
    }
}
