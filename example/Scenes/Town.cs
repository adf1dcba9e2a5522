// The town screen (town1): races on the scrolling town layer with quest markers over them, the unlock
// popups of single-player mode's end, and the free version's gem corner (refill timer, daily reward, ads).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the town1 scene and plays three visits to it. Game.Start registers Town1 under
    /// "town1", so each Host.LoadScene("town1") builds the scene through it. The helpers below read
    /// the scene back by object name, so any renamed object here must be renamed in both places.
    /// </summary>
    public static class TownScenes
    {
        [Scene("town1")]
        public static void Town1()
        {
            Build.Camera();
            // The town layer: three quest races, the tournament and the final race.
            GameObject layer = Build.Obj("front layer start at 9000");
            // runs and items are paired with race i by index. The third race lists two runs, and
            // the second race's items are "ticket1" and "50".
            string[][] runs = { new[] { "area_1_run_1" }, new[] { "area_1_run_2" }, new[] { "area_1_run_3", "area_1_run_1" } };
            string[][] items = { new[] { "key1" }, new[] { "ticket1", "50" }, new[] { "key2" } };
            for (int i = 0; i < 3; i++)
            {
                // x = -6 + 4 * i puts the races at -6, -2 and 2, all at y -1, to the left of the
                // tournament (6) and the final race (8).
                GameObject race = Build.Sprite("race", 1, 1, layer, -6 + 4 * i, -1);
                race.AddComponent<tournamentlist>().runlist = runs[i];
                race.AddComponent<itemlist>().item = items[i];
            }
            Build.Sprite("tournament", 2, 2, layer, 6, 1);
            Build.Sprite("finalrace", 2, 2, layer, 8, 2);
            Build.Obj("Scroll").AddComponent<ScrollByPointer>();

            // The screen-space canvas: markers, popups (parked off screen), free-version corner.
            GameObject canvas = Build.Ui("Canvas");
            // Creates quest1 to quest5. Markers and Alpha loop over the same 1..5 range, so these
            // bounds must stay in step with theirs.
            for (int c = 1; c < 6; c++) { GameObject q = Build.Ui("quest" + c, canvas); q.AddComponent<Image>(); q.AddComponent<uifollow>(); }
            foreach (string p in new[] { "Unlocked Crown", "Unlocked Improved Trainer", "Unlocked Facebook Friend", "keybg" })
                Build.Ui(p, canvas, 0, 800);
            Build.Ui("B Facebook Friend", canvas, 500, -300);
            // Corner reaches this label through the path "Free Ver --- Im Gem/Text", so the child
            // must keep the name "Text".
            Build.Text("Text", Build.Ui("Free Ver --- Im Gem", canvas, 500, 300));
            // The animator starts in "Warp". On the second visit, the play reports whether the
            // reloaded scene's animator is in "New State" instead.
            Build.Ui("Free Ver --- Cash Shop", canvas, 400, 300).AddComponent<Animator>().Play("Warp");
            Build.Ui("Free Ver --- Heavenlight", canvas, 400, 300);
            Build.Text("Refill Timer", canvas);
            // Parked at x -2000 like the free-gems panel. Shown reports this popup open only once
            // something moves it to zero.
            GameObject reward = Build.Ui("Free Ver --- Daily Reward", canvas, -2000, 0);
            Build.Text("TextFreeGem", reward);
            Build.Text("TextWatchAds", reward);
            // Hidden reads these buttons as hidden when their localScale.x is exactly 0.
            foreach (string b in new[] { "Get 2X Gems", "Get Gems", "No Fill", "Wait For Ads" }) Build.Ui(b, reward);
            Build.Ui("Free Ver --- Get Free Gems", canvas, -2000, 0);
            Build.Text("Debug", canvas);

            // The town's panel: its ads, and the friend race the Facebook button starts (full version).
            GameObject panel = Build.Obj("Town Panel");
            panel.AddComponent<GoogleMobileAdsDemoScript>();
            panel.AddComponent<tournamentlist>().runlist = new[] { "area_1_run_1" };
            tournamentducksetting ts = panel.AddComponent<tournamentducksetting>();
            // Fills map slots 0..2, and duck slots 0..5 in each of them, with fresh objects,
            // writing into the arrays the component already holds.
            for (int m = 0; m < 3; m++) { ts.map[m] = new tournamentducksetting.mapparam(); for (int d = 0; d < 6; d++) ts.map[m].duck[d] = new tournamentducksetting.duckparam(); }
            panel.AddComponent<itemlist>().item = new[] { "100" };
            panel.AddComponent<questdetector>();
        }

        /// <summary>
        /// GameObject.Find returns null for a missing name, so each of these helpers throws when
        /// its object is absent.
        /// </summary>
        public static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
        public static float Alpha(int q) { return GameObject.Find("quest" + q).GetComponent<Image>().color.a; }
        public static bool Hidden(string name) { return GameObject.Find(name).transform.localScale.x == 0; }
        public static bool Shown(string popup) { return GameObject.Find(popup).GetComponent<RectTransform>().anchoredPosition == Vector2.zero; }
        public static questdetector Quests() { return GameObject.Find("Town Panel").GetComponent<questdetector>(); }

        /// <summary>
        /// The "&gt;&gt; " prefix sets these lines apart from Game.Show's "== " lines and from the
        /// other scenes' output.
        /// </summary>
        static void Say(string s) { Console.WriteLine(">> " + s); }
        static void Markers()
        {
            for (int q = 1; q < 6; q++)
            {
                Transform t = GameObject.Find("quest" + q).transform;
                // A hidden marker prints "hidden" in place of its position; its alpha is printed
                // in either case.
                Say("quest" + q + (Hidden("quest" + q) ? " hidden" : " at " + t.position) + " alpha " + Alpha(q).ToString("0.00"));
            }
        }
        static void Corner()
        {
            // The reward texts are read only while the popup is open; otherwise the line ends with
            // "closed".
            Say("timer '" + Text("Refill Timer") + "', gems " + Text("Free Ver --- Im Gem/Text") + ", reward popup " + (Shown("Free Ver --- Daily Reward") ? "open: '" + Text("TextFreeGem") + "' / '" + Text("TextWatchAds") + "'" : "closed"));
        }

        [Play("town1")]
        static void Play()
        {
            // Runs after Game.Start has loaded the scene and before any frame, so this shows
            // NextGemTime as the first load left it.
            Say("first visit: NextGemTime seeded " + PlayerPrefs.GetString("NextGemTime"));
            Host.Frames(30);
            Say("town " + ScrollByPointer.currenttown + ", Facebook friend button (off a phone) " + (GameObject.Find("B Facebook Friend") == null ? "removed" : "there"));
            Markers();
            Host.Frames(90);
            Markers();
            Corner();
            Host.Frames(180);
            Corner();
            Say("tap the Facebook friend corner (free version): the reward opens at once");
            // Calls the town panel's handlers directly, standing in for the user's taps. A frame
            // follows each call so its effects show before the next report.
            Quests().fbfrinedclick();
            Host.Frame();
            Corner();
            Say("tap WATCH ADS with no ad network");
            Quests().getAdsgem();
            Host.Frame();
            Say("No Fill " + (Hidden("No Fill") ? "hidden" : "shown") + ", Wait For Ads " + (Hidden("Wait For Ads") ? "hidden" : "shown"));
            Say("take the plain gems");
            Quests().getnormalgem();
            Host.Frame();
            Corner();
            Quests().gotoCashShop();
            Host.Frame();
            Say("cash shop: scene " + Application.loadedLevelName + ", back to " + InAppShop.backScene);

            Say("second visit, 50 minutes later: quest race 1 won (ticket1, key2), single-player mode over (the cutscene's EndSinglePlayerMode=yes)");
            // These prefs are written before the reload, so the rebuilt scene's scripts read them
            // when they start. NextGemTime is set 50 minutes in the past in the current culture's
            // format.
            PlayerPrefs.SetString("town1Quest1", "pass");
            PlayerPrefs.SetString("ticket1", "pass");
            PlayerPrefs.SetString("key2", "ok");
            raceres.presentkey = "2";
            PlayerPrefs.SetString("EndSinglePlayerMode", "yes");
            PlayerPrefs.SetString("NextGemTime", DateTime.Now.AddMinutes(-50).ToString());
            Host.LoadScene("town1");
            Say("crown " + (Shown("Unlocked Crown") ? "shown" : "hidden") + ", arrows " + questdetector.arrowclick + ", cash shop animator " + (GameObject.Find("Free Ver --- Cash Shop").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("New State") ? "reset to New State" : "warping"));
            Host.Frames(120);
            Say("key popup " + (Shown("keybg") ? "shown" : "hidden") + ", presentkey " + raceres.presentkey);
            Markers();
            Corner();
            Quests().hidecw(0);
            Say("hidecw(0): crown " + (Shown("Unlocked Crown") ? "shown" : "hidden") + ", trainer " + (Shown("Unlocked Improved Trainer") ? "shown" : "hidden"));
            Quests().hidecw(1);
            Say("hidecw(1): trainer " + (Shown("Unlocked Improved Trainer") ? "shown" : "hidden") + ", EndSinglePlayerModeAllshow=" + PlayerPrefs.GetString("EndSinglePlayerModeAllshow") + ", arrows " + questdetector.arrowclick);
            Quests().hidekey();
            Say("hidekey: key popup " + (Shown("keybg") ? "shown" : "hidden"));
            Quests().getnormalgem();
            Host.Frame();
            Corner();

            Say("third visit without the time page");
            // Removes the mapping Game.Start made for this host, so the reload below runs with no
            // server behind that name.
            Host.UnmapHost("nist.time.gov");
            Host.LoadScene("town1");
            Host.Frames(120);
            Say("key popup " + (Shown("keybg") ? "shown" : "hidden"));
            Markers();
            Corner();
            // Each "\n\r" pair becomes " | ", so the start of the debug text prints on one line.
            Say("Debug text: " + Text("Debug").Replace("\n\r", " | ").Substring(0, 60) + " ...");
        }
    }
}
