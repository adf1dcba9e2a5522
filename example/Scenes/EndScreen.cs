// The minigame end screen (full and free version, one script): experience gauge, level up, level cap,
// Retry / Menu and the free-gems dialog.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds one layout for both scene names and plays four free-version runs plus one plain run,
    /// driving the screen through its public methods.
    /// </summary>
    public static class EndScreenScenes
    {
        /// <summary>
        /// Order matters: Panel returns the first of these whose x scale is above 0.
        /// </summary>
        public static readonly string[] Panels = { "Wait For Ads", "No Fill", "No Internet", "Get Gems" };

        [Scene("minigame_endscene")]
        [Scene("Free Ver minigame_endscene")]
        static void EndScene()
        {
            // The ad script is attached to the camera.
            Build.Camera().gameObject.AddComponent<GoogleMobileAdsDemoScript>();
            GameObject canvas = Build.Ui("Canvas");
            Build.Ui("front black", canvas);
            // End finds this component through the object's name, "EndScene".
            minigame_endscene end = Build.Obj("EndScene").AddComponent<minigame_endscene>();
            end.gage = Build.Ui("gage", canvas).AddComponent<Image>();
            end.texttype = Build.Text("type", canvas);
            end.score = Build.Text("score", canvas);
            end.coin = Build.Text("coin", canvas);
            Build.Text("GemText", canvas);
            // Say and both play methods treat this object no longer being found by name as the
            // gauge having stopped.
            Build.Text("Skip", Build.Ui("Button", canvas), "Skip");   // the skip button over the gauge
            Build.Text("Text", Build.Ui("B Retry", canvas), "Retry");
            Build.Text("Text", Build.Ui("B Menu", canvas), "Menu");
            // Starts at y 8000. Say reports the notice as SHOWN only when its y is exactly 0.
            Build.Text("Text", Build.Ui("Reaching Level Cap", canvas, 0, 8000), "Reaching Level Cap");
            // Starts at x -2000. Say reports the dialog as open only when its x is exactly 0.
            GameObject gems = Build.Ui("Get Free Gems", canvas, -2000, 0);
            foreach (string p in Panels)
            {
                GameObject panel = Build.Ui(p, gems);
                // An x scale of 0 flattens each panel, so Panel finds none until the screen scales
                // one up.
                panel.transform.localScale = new Vector3(0, 1, 1);
                Build.Text("Text", panel, p == "Get Gems" ? "Watch a video for 20 gems" : p);
            }
        }

        /// <summary>What the minigame does as it ends: duck 3 had startExp of type t, the run
        /// adds score and leaves coins in the pocket; it was started from town townNo's training select.</summary>
        public static void Finish(AccessData.typeEXP t, float startExp, float score, float coins, string train = "run5", string townNo = "1")
        {
            // Save "3" gets the start experience of type t, then the training and town names, then
            // the coins. addExp comes last, so the run's score is added on top: run 1 starts at 30
            // and adds 200.
            AccessData.currentsave = "3";
            AccessData.setExp(t, startExp);
            selecttrain.currenttrain = train;
            ScrollByPointer.currenttown = townNo;
            CoinSystem.coinInPocket = coins;
            AccessData.addExp(t, score);
        }

        /// <summary>
        /// Looked up on every use, so after Game.Start it returns the new scene's component.
        /// </summary>
        public static minigame_endscene End { get { return GameObject.Find("EndScene").GetComponent<minigame_endscene>(); } }
        public static Vector2 At(string name) { return GameObject.Find(name).GetComponent<RectTransform>().anchoredPosition; }
        /// <summary>
        /// Prints "none" when every panel is still at x scale 0.
        /// </summary>
        public static string Panel() { return Panels.FirstOrDefault(p => GameObject.Find(p).transform.localScale.x > 0) ?? "none"; }

        static void Say(string what)
        {
            minigame_endscene e = End;
            // One line with level text, gauge fill, score, coin text, Retry position, whether
            // skip, cap notice and gem dialog are showing, gem balance and saved coins.
            Console.WriteLine(">> " + what + ": " + e.texttype.text + ", gauge " + e.gage.fillAmount.ToString("0.00")
                + ", score " + e.score.text + ", coin " + e.coin.text + ", Retry at " + At("B Retry")
                + ", skip " + (GameObject.Find("Button") != null ? "shown" : "gone")
                + ", level cap " + (At("Reaching Level Cap").y == 0 ? "SHOWN" : "hidden")
                + ", free gems " + (At("Get Free Gems").x == 0 ? "open (" + Panel() + ")" : "closed")
                + ", gems " + GemSystem.balance() + ", coins saved " + PlayerPrefs.GetFloat("coin"));
        }

        /// <summary>
        /// done is checked before each frame, so no frame runs if it already holds, and at most max
        /// frames run.
        /// </summary>
        static void Until(Func<bool> done, int max = 300) { for (int i = 0; i < max && !done(); i++) Host.Frame(); }

        /// <summary>A run ending and the screen's gauge, skip, level cap, Menu and Retry with gems.</summary>
        [Play("Free Ver minigame_endscene")]
        static void PlayFree()
        {
            Console.WriteLine("-- run 1: RUN 30 exp + score 200, 12 coins; the gauge runs two levels up, then Menu");
            Finish(AccessData.typeEXP.expRun, 30, 200, 12);
            Host.Frame(); Say("first frame");
            string lv = End.texttype.text;
            // Runs up to 300 frames while the skip button exists and prints a line each time the
            // level text changes, one per level gained.
            for (int i = 0; i < 300 && GameObject.Find("Button") != null; i++)
            {
                Host.Frame();
                if (End.texttype.text != lv) { lv = End.texttype.text; Say("level up"); }
            }
            Host.Frame(); Say("gauge stopped");
            // skip is called again after the button is gone.
            End.skip(); Host.Frame(); Say("skip once more (no skip button any more)");
            End.town(); Host.Frame();
            Console.WriteLine(">> Menu -> " + Application.loadedLevelName);

            Console.WriteLine("-- run 2: SWIM 100 exp + 75, 3 coins; skip at once; 5 gems, Retry twice (3 gems each)");
            Game.Start("Free Ver minigame_endscene");
            // The stored coins and gems are set after Game.Start and before Finish, so the new
            // screen begins with 40 coins and 5 gems.
            PlayerPrefs.SetFloat("coin", 40); PlayerPrefs.SetFloat("gem", 5);
            Finish(AccessData.typeEXP.expSwim, 100, 75, 3, "swim4");
            Host.Frame(); End.skip(); Say("skip");
            Host.Frame(); Say("next frame");
            End.retry(); Host.Frame();
            Console.WriteLine(">> Retry -> " + Application.loadedLevelName + ", gems " + GemSystem.balance());
            Game.Start("Free Ver minigame_endscene");
            PlayerPrefs.SetFloat("gem", 2);
            // A start of 175 is run 2's 100 plus its score of 75.
            Finish(AccessData.typeEXP.expSwim, 175, 10, 0, "swim4");
            // 40 frames run before Retry is clicked with 2 gems in store.
            Host.Frames(40); End.retry(); Host.Frame(); Say("Retry with 2 gems");

            Console.WriteLine("-- run 3: FLY at the level cap; the notice until capok; free gems offline, then online");
            Game.Start("Free Ver minigame_endscene");
            // Experience for level 99 is the starting value, so the run begins at the level cap.
            Finish(AccessData.typeEXP.expFly, AccessData.LevelToExp(99), 500, 7, "fly4");
            Host.Frame(); Say("level cap");
            End.capok(); Host.Frames(3); Say("capok");
            End.retry(); Host.Frame(); Say("Retry with 0 gems");
            // With google.com unmapped in Host, Get Gems is asked while offline. MapHost later
            // points it at the local GameWebServer port.
            Host.UnmapHost("google.com");
            End.getAdsgemTrain(); Say("Get Gems offline");
            Host.Frames(2); Say("offline answered");
            End.getAdsgemTrainClose(); Host.Frame(); Say("close");
            Host.MapHost("google.com", "127.0.0.1:" + GameWebServer.Port);
            // Retry is clicked before Get Gems is reopened, so the online request starts from a
            // screen that has just had a Retry.
            End.retry(); End.getAdsgemTrain(); Host.Frames(2); Say("online: video asked");
            Host.Frame(); Say("ad answered");
            End.getAdsgemTrainClose(); Host.Frame(); Say("close");

            Console.WriteLine("-- run 4: FLY at the cap after single player mode ended (the town saved EndSinglePlayerMode)");
            Game.Start("Free Ver minigame_endscene");
            // Set before Finish, so the run starts with the single player mode already ended.
            PlayerPrefs.SetString("EndSinglePlayerMode", "yes");
            Finish(AccessData.typeEXP.expFly, AccessData.LevelToExp(99), 80, 0, "fly4");
            Host.Frame(); Say("at the cap, no notice");
        }

        /// <summary>A minigame loads the plain scene; the free version forwards to its own.</summary>
        [Play("minigame_endscene")]
        static void PlayPlain()
        {
            // A jump run from 0 experience, loaded by the plain scene name.
            Finish(AccessData.typeEXP.expJump, 0, 60, 5, "jump2");
            Host.Frame();
            Console.WriteLine(">> forwarded to " + Application.loadedLevelName + ", coins saved " + PlayerPrefs.GetFloat("coin"));
            // Waits at most 300 frames for the skip button to go.
            Until(() => GameObject.Find("Button") == null);
            Host.Frame(); Say("gauge stopped");
        }
    }
}
