// The duck screens: duckManagement (its five modes, picked by DuckManagement.sceneEvent before the load) and
// duckDrawing (ducks drawn from their saved parts or from JSON, and animated). The creation screen
// (UI Duck Creation) is not built: Ducks.Create does what its save button does.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Scene helpers shared with DucksDrawing: Create, Three, Assets, Duck and Look. The rest
    /// builds duckManagement and scripts one pass through its five modes, each mode loaded fresh by
    /// Mode.
    /// </summary>
    public static class Ducks
    {
        /// <summary>
        /// The five part folders. Assets registers numbers 1 to 3 for each, so part numbers above 3
        /// have no sprite under duck_animator.
        /// </summary>
        static readonly string[] kinds = { "hair", "eye", "texture", "hat", "costume" };

        /// <summary>The creation screen's save: the chosen look into DuckCreator's fields, then saveToPlayerPrefs.</summary>
        public static void Create(string name, int hair, int eye, int texture, int hat, int costume, string body, string eyeColor, string texColor, int expRun = 0)
        {
            // Each call overwrites every DuckCreator field it knows about, so none of these values
            // carries over from the previous Create into the next saved duck.
            DuckCreator.currentSelectName = name;
            DuckCreator.currentSelectHair = hair; DuckCreator.currentSelectEye = eye; DuckCreator.currentSelectTexture = texture;
            DuckCreator.currentSelectHat = hat; DuckCreator.currentSelectcostume = costume;
            DuckCreator.currentSelectBodyColor = body; DuckCreator.currentSelectEyecolor = eyeColor; DuckCreator.currentSelecttextureColor = texColor;
            // Run experience is the only stat Create takes. It defaults to 0, as for QUACKERS;
            // BELLA passes 160 and DOT passes 400.
            DuckCreator.currentExpRun = expRun;
            DuckCreator.saveToPlayerPrefs();
        }

        /// <summary>The game's start: the duck list from the saves, then the player's ducks made on the creation screen.</summary>
        public static void Three()
        {
            // The saves are loaded before any Create, so the three new ducks are added to the list
            // read from PlayerPrefs.
            DuckCreator.loadData();
            // The three ducks differ in hair, eye, texture, hat, costume and colours, so each slot
            // and each Look line shows which saved duck it holds. BELLA's texture colour is an
            // empty string.
            Create("BELLA", 1, 2, 1, 0, 0, "#FFCC00", "#000000", "", 160);
            Create("QUACKERS", 2, 1, 3, 1, 2, "#FFFFFF", "#3366FF", "#AA0000");
            Create("DOT", 3, 3, 2, 0, 1, "ff8800", "#000000", "#00FF00", 400);
        }

        /// <summary>Blank part sprites ("duck_animator/hat/hat2" …, numbers 1 to 3) and the DuckMaster prefab.</summary>
        public static void Assets()
        {
            // Fifteen sprites in all. For kind "hat", n = 2 registers "duck_animator/hat/hat2", a
            // 0.5 by 0.5 sprite named "hat2".
            foreach (string k in kinds)
                for (int n = 1; n <= 3; n++) Resources.Register("duck_animator/" + k + "/" + k + n, new Sprite(k + n, 0.5f, 0.5f));
            // The prefab is fitted by Duck before it is registered, so every DuckMaster taken from
            // resources already has its components and DuckAll/body parts.
            Resources.Register("duck_animator/_pref/DuckMaster", Duck(Host.Prefab("DuckMaster")));
        }

        /// <summary>A duck as the DuckMaster prefab holds it: its parts under DuckAll/body, standing.</summary>
        public static GameObject Duck(GameObject go)
        {
            // Works on the object it is given and returns that same object, so a call can wrap
            // Build.Obj as Management and DucksDrawing do.
            go.AddComponent<Animator>();
            go.AddComponent<DuckSpriteManagement>();
            DuckSpriteAnimationControl a = go.AddComponent<DuckSpriteAnimationControl>();
            // Every new duck starts in the stand animation.
            a.SelectAnimation = DuckSpriteAnimationControl.ActingList.stand;
            // DuckAll is a plain object and body a 1 by 1 sprite inside it. This gives the path
            // DuckAll/body that Step and the eye lookups in DucksDrawing search.
            GameObject body = Build.Sprite("body", 1, 1, Build.Obj("DuckAll", go));
            // Each part's sprite is named part + "0", for example "hat0", so Look shows a part no
            // later call has set with the suffix 0.
            foreach (string p in new[] { "hair", "eyeFront", "eyeBack", "eyeClose", "eyeHurt", "textureBody", "hat", "costume", "wing" })
                Build.Sprite(p, 0.5f, 0.5f, body).GetComponent<SpriteRenderer>().sprite.name = p + "0";
            Transform b = body.transform;
            // Hat and costume start with their renderers off. Look skips disabled renderers, so a
            // fresh duck lists neither.
            b.Find("hat").GetComponent<SpriteRenderer>().enabled = b.Find("costume").GetComponent<SpriteRenderer>().enabled = false;
            // The animation control gets its part references by child name from the body just
            // built; renaming a part in the list above breaks these Find calls.
            a.eyeFront = b.Find("eyeFront").gameObject; a.eyeBack = b.Find("eyeBack").gameObject;
            a.eyeClose = b.Find("eyeClose").gameObject; a.eyeHurt = b.Find("eyeHurt").gameObject; a.wing = b.Find("wing").gameObject;
            // Closed eye, hurt eye and wing start inactive, so a fresh duck shows open eyes and no
            // wing, which is the state Step calls "open" and "hidden".
            a.eyeClose.SetActive(false); a.eyeHurt.SetActive(false); a.wing.SetActive(false);
            return go;
        }

        /// <summary>What the duck shows: each visible part's sprite, and the colours that are not white.</summary>
        public static string Look(GameObject duck)
        {
            // A duck that was never made, such as a null returned by a lookup, prints as "(none)".
            if (duck == null) return "(none)";
            // A part counts only if its renderer is enabled and its object is active in the
            // hierarchy. Its colour is added only when not white, for example "hat1(FF0000)".
            var shown = duck.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled && r.gameObject.activeInHierarchy)
                .Select(r => r.sprite.name + (Hex(r.color) == "FFFFFF" ? "" : "(" + Hex(r.color) + ")"));
            // "not drawn" when no renderer passes the filter.
            return duck.name + ": " + (shown.Any() ? string.Join(" ", shown) : "not drawn");
        }
        /// <summary>
        /// Each channel is scaled to 0–255, rounded, and written as two upper-case hex digits;
        /// alpha is left out. For example, (1, 0.8, 0) becomes 255, 204, 0, which is "FFCC00".
        /// </summary>
        static string Hex(Color c) { return ((int)Math.Round(c.r * 255)).ToString("X2") + ((int)Math.Round(c.g * 255)).ToString("X2") + ((int)Math.Round(c.b * 255)).ToString("X2"); }

        // ---- duckManagement ----
        [Scene("duckManagement")]
        static void Management()
        {
            Build.Camera();
            // Assets runs before the six DuckMasters and the DuckManagement component are created,
            // so the part sprites and prefab are registered first.
            Assets();
            // Each slot's preview camera films its own DuckMaster into the slot's picture.
            for (int i = 0; i < 6; i++) Duck(Build.Obj("DuckMaster" + i, Build.Obj("Camera" + i, null, 20 + 10 * i)));
            GameObject ui = Build.Ui("UI Duck Select");
            GameObject panel = Build.Ui("Tournament Select Duck Panel", ui);
            Build.Text("Heading", panel);
            for (int i = 1; i <= 6; i++)
            {
                // Slot i sits at x = -375 + 150·i, from -225 for slot 1 to 525 for slot 6. Its
                // delete button is at the same x but y 20 instead of 100.
                Build.Ui("Duck Slot " + i, panel, -375 + 150 * i, 100);
                Build.Text("Text", Build.Ui("BDeleteSlot" + i, panel, -375 + 150 * i, 20), "X");
            }
            // Starts at y -1000.
            Build.Ui("Duck Slot Selected", panel, 0, -1000);
            // The confirmation panel starts at y -2400. Seen reports the popup only once the
            // panel's y has risen above -1000.
            GameObject quit = Build.Ui("Quit Confirmation", Build.Ui("Replace Comfirmation Panel", ui, 0, -2400));
            Build.Text("Text", quit);
            Build.Text("Text", Build.Ui("B Okay Replace", quit), "OKAY");
            Build.Text("Text", Build.Ui("B Cancel Replace", quit), "CANCEL");
            // The fields are assigned right after AddComponent, within this one build call.
            DuckManagement m = Build.Obj("DuckManagement").AddComponent<DuckManagement>();
            m.button1 = Build.Ui("Back Button", ui);
            Build.Text("Text", m.button1, "BACK");
            // The action button's label is left empty here. Seen reads the button's "Text" child
            // to show which action the mode gave it.
            m.button2 = Build.Ui("Action Button", ui);
            Build.Text("Text", m.button2);
            // Each status text is named after its stat. Seen prints every child Text as its name
            // followed by its text.
            m.statusPanel = Build.Ui("Status Panel", ui);
            m.showDuckName = Build.Text("Name", m.statusPanel);
            m.showRuning = Build.Text("RUN", m.statusPanel); m.showSwimming = Build.Text("SWIM", m.statusPanel);
            m.showClimbing = Build.Text("CLIMB", m.statusPanel); m.showjumping = Build.Text("JUMP", m.statusPanel);
            m.showFlying = Build.Text("FLY", m.statusPanel); m.showIntelligence = Build.Text("INT", m.statusPanel);
            m.showEnergy = Build.Text("EN", m.statusPanel);
            // The helper NPC who talks until a duck is picked.
            m.npc = Build.Ui("NPC", ui);
            Build.Text("Text", m.npc, "PICK A DUCK");
            // PlayManagement tests this overlay's localScale against Vector3.one to tell whether
            // it is shown after the back click.
            Build.Ui("Loading", ui).AddComponent<LoadingScene>();
        }

        /// <summary>
        /// Searched for again on every use, so after each scene load it returns the new screen's
        /// component rather than one kept from an earlier load.
        /// </summary>
        static DuckManagement Screen { get { return UnityEngine.Object.FindObjectOfType<DuckManagement>(); } }

        /// <summary>A click on duck slot i (0-based), as the slot's button calls onSelect.</summary>
        public static void Slot(int i) { Console.WriteLine("> click Duck Slot " + (i + 1)); Screen.onSelect(i); Host.Frame(); }

        /// <summary>A click on the named button, as its OnClick calls onClick with itself.</summary>
        public static void Button(string name)
        {
            // GameObject.Find returns only active objects, so a button the screen has hidden or
            // removed cannot be clicked by name.
            Console.WriteLine("> click " + name);
            Screen.onClick(GameObject.Find(name));
            // Two frames run before the caller looks at the result. Slot runs one.
            Host.Frames(2);
        }

        static void Mode(DuckManagement.eventList mode, string back, string next)
        {
            // All three statics are set before LoadScene; the header notes the mode is picked
            // before the load.
            DuckManagement.sceneEvent = mode; DuckManagement.backScene = back; DuckManagement.nextScene = next;
            Console.WriteLine("== " + mode + ": load duckManagement");
            Host.LoadScene("duckManagement");
            // One frame after the load, then Seen prints the mode's starting state.
            Host.Frame();
            Seen();
        }

        static void Seen()
        {
            // When a click has led to another level, only that level's name is printed, because
            // none of the objects looked up below exist there.
            if (Application.loadedLevelName != "duckManagement") { Console.WriteLine("   now in " + Application.loadedLevelName); return; }
            DuckManagement m = Screen;
            // One line holds the heading, the raw duckGroupData string, the action label (or "no
            // action button" when button2 is inactive) and the numbers of the delete buttons still
            // found active. For example, "123" means only slots 1 to 3 have one.
            Console.WriteLine("   " + GameObject.Find("Heading").GetComponent<Text>().text + " | ducks " + PlayerPrefs.GetString("duckGroupData")
                + " | " + (m.button2.activeSelf ? "[" + m.button2.transform.Find("Text").GetComponent<Text>().text + "]" : "no action button")
                + " | delete buttons " + string.Join("", Enumerable.Range(1, 6).Where(i => GameObject.Find("BDeleteSlot" + i) != null)));
            // The stat values print only while the status panel is active.
            if (m.statusPanel.activeSelf)
                Console.WriteLine("   " + string.Join(" ", m.statusPanel.GetComponentsInChildren<Text>().Select(t => t.name + " " + t.text)));
            // Each preview duck is found by its path under its slot camera.
            for (int i = 0; i < 6; i++) Console.WriteLine("   " + Look(GameObject.Find("Camera" + i + "/DuckMaster" + i)));
            Transform pop = GameObject.Find("Replace Comfirmation Panel").transform;
            // The popup text is printed only while the panel sits above y -1000, that is, after it
            // has been moved up from -2400.
            if (pop.position.y > -1000) Console.WriteLine("   popup: " + GameObject.Find("Quit Confirmation/Text").GetComponent<Text>().text);
        }

        [Play("duckManagement")]
        static void PlayManagement()
        {
            // The saves must exist before the first Mode load.
            Three();
            Console.WriteLine("saved ducks " + PlayerPrefs.GetString("duckGroupData"));

            // select_duck: clicks slot 5, then slot 3, then select, and prints the index the
            // screen stored.
            Mode(DuckManagement.eventList.select_duck, "town1", "onlineselectfriend");
            Slot(4); Seen();
            Slot(2); Seen();
            Button("select"); Seen();
            Console.WriteLine("   selectSaveIndex " + DuckManagement.selectSaveIndex);

            // delete_for_manage passes an empty next scene. The steps delete one duck, delete
            // another from slot 1, then click slot 1 again to see what fills it.
            Mode(DuckManagement.eventList.delete_for_manage, "town1", "");
            Slot(1); Seen();
            Button("delete"); Seen();
            Slot(0); Button("delete"); Seen();
            Slot(0); Seen();

            // The end-of-mode checks read PIP's hat as duckData4_hat and EGG2's costume as
            // duckData7_costume, so these five saves are expected under ids 4 to 8.
            Create("PIP", 1, 1, 1, 3, 0, "#88CCFF", "#000000", "");
            for (int i = 0; i < 4; i++) Create("EGG" + i, 1, 1, 1, 0, 0, "", "", "");
            Mode(DuckManagement.eventList.delete_for_buy, "town1", "");
            // In delete_for_buy, slot 3's own delete button is clicked after selecting slot 3.
            // Cancel is tried first; then delete is followed by okay.
            Slot(2); Button("BDeleteSlot3"); Seen();
            Button("B Cancel Replace"); Seen();
            Button("delete"); Button("B Okay Replace"); Seen();
            Create("NEWBIE", 2, 2, 2, 0, 0, "#FFFFFF", "#000000", "");
            Console.WriteLine("   created NEWBIE: ducks " + PlayerPrefs.GetString("duckGroupData"));

            // Saved coins 400, pocket 100, item 2. The closing line shows what hat_to_duck did to
            // coin, pocket and PIP's saved hat.
            PlayerPrefs.SetFloat("coin", 400);
            DuckManagement.currentItemIdSelect = 2;
            CoinSystem.coinInPocket = 100;
            Mode(DuckManagement.eventList.hat_to_duck, "town1", "town1");
            Slot(0); Seen();
            Slot(1); Seen();
            Button("select"); Seen();
            Console.WriteLine("   coin " + PlayerPrefs.GetFloat("coin") + ", pocket " + CoinSystem.coinInPocket + ", PIP's saved hat " + PlayerPrefs.GetInt("duckData4_hat"));

            DuckManagement.currentItemIdSelect = 3;
            // The pocket is reset to 100 so the costume mode starts from the same pocket as the
            // hat mode.
            CoinSystem.coinInPocket = 100;
            Mode(DuckManagement.eventList.costume_to_duck, "town1", "town1");
            Slot(3); Seen();
            // onClick is called directly, with no frame run, so the overlay's scale is read in the
            // same frame the back click was handled.
            Screen.onClick(GameObject.Find("back"));
            Console.WriteLine("> click back: loading overlay " + (GameObject.Find("Loading").transform.localScale == Vector3.one ? "shown" : "hidden"));
            // One frame later, Seen prints either the screen or the level the back click loaded.
            Host.Frame(); Seen();
            Console.WriteLine("   coin " + PlayerPrefs.GetFloat("coin") + ", pocket " + CoinSystem.coinInPocket + ", EGG2's saved costume " + PlayerPrefs.GetInt("duckData7_costume"));
        }
    }
}
