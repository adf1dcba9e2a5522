// Online play: the Facebook log-in screen (`UI Talk with NPC 2`) and the friend-race screen
// (`onlineselectfriend`). The world: a Facebook account with friends whose own games uploaded their ducks.
using System;
using System.Linq;
using EvteVan.Facebook;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using ZenriTec.LogIn;

namespace Example
{
    public static class OnlineScenes
    {
        /// <summary>
        /// Friends' picture URLs are built on this host, and World maps it to the local game web
        /// server. Picture requests therefore reach that server without leaving the machine.
        /// </summary>
        public const string PictureHost = "graph.facebook.com";

        /// <summary>Makes saved ducks in this game's PlayerPrefs (name, hair, run, jump, swim, fly, climb, int exp each).</summary>
        public static void Ducks(params object[][] ducks)
        {
            // Deleting every PlayerPrefs key first means each call leaves only the ducks it is
            // given. The player's own ducks must therefore be saved last.
            PlayerPrefs.DeleteAll();
            DuckCreator.loadData();
            foreach (object[] d in ducks)
            {
                // Array layout per duck: index 0 is the name, 1 the hair, and 2 to 7 the run,
                // jump, swim, fly, climb and int experience. The body colour is the same for all.
                DuckCreator.currentSelectName = (string)d[0];
                DuckCreator.currentSelectHair = (int)d[1];
                DuckCreator.currentSelectBodyColor = "#F0D040";
                DuckCreator.currentExpRun = (int)d[2]; DuckCreator.currentExpJump = (int)d[3];
                DuckCreator.currentExpSwim = (int)d[4]; DuckCreator.currentExpFly = (int)d[5];
                DuckCreator.currentExpClimb = (int)d[6]; DuckCreator.currentExpInt = (int)d[7];
                DuckCreator.saveToPlayerPrefs();
            }
        }

        /// <summary>A friend's own game uploading its ducks and their ratings, as its log-in screen does.</summary>
        static void FriendGame(string id, params object[][] ducks)
        {
            Ducks(ducks);
            // The id is set before the upload, so the friend's ducks are stored under the friend's
            // id rather than the player's.
            updatedata.id = id;
            new WWW(updatedata.upload(PlayerData.ToJson(), DuckSaveDataToJson.createJson()));
            // Each of the six ducklists entries with a duckindex other than -1 is uploaded with
            // its one-based slot number as a string ("1" to "6") and its status[7].
            PlayerData.allduckstatus all = JsonUtility.FromJson<PlayerData.allduckstatus>(PlayerData.ToJson());
            for (int i = 0; i < 6; i++)
                if (all.ducklists[i].duckindex != -1) new WWW(updatedata.uploadrate((i + 1) + "", all.ducklists[i].status[7]));
        }

        /// <summary>The world: friends Anna (two ducks), Ben (one) and Cleo (never played, no picture) upload
        /// through their games; then this game holds the player's two ducks. Returns the player's account.</summary>
        public static FBAccount World()
        {
            // The friends' games run first and upload their data, because each FriendGame call
            // wipes PlayerPrefs through Ducks. The final Ducks call leaves only the player's two
            // ducks saved locally.
            Host.MapHost(PictureHost, "127.0.0.1:" + GameWebServer.Port);
            FriendGame("1001", new object[] { "Puddles", 2, 450, 100, 1250, 150, 300, 50 }, new object[] { "Waddle", 1, 60, 60, 60, 60, 60, 60 });
            // Id 1003 has no FriendGame call and an empty picture URL, so the server holds nothing
            // for that friend.
            FriendGame("1002", new object[] { "Bill", 3, 2000, 0, 0, 0, 0, 0 });
            Ducks(new object[] { "Pip", 1, 300, 100, 50, 0, 0, 0 }, new object[] { "Wade", 2, 0, 0, 600, 0, 0, 150 });
            FBAccount me = new FBAccount("1000", "Sam");
            me.friends.Add(new FBFriend("1001", "Anna", "http://" + PictureHost + "/1001/picture"));
            me.friends.Add(new FBFriend("1002", "Ben", "http://" + PictureHost + "/1002/picture"));
            me.friends.Add(new FBFriend("1003", "Cleo", ""));
            return me;
        }

        /// <summary>What the town's friend button sets in the full version before the log-in screen: the
        /// friend race's run list and its two-duck map with the friend's duck, the return scenes, the NPC's talk.</summary>
        public static void FromTown()
        {
            // A single-entry run list with index 0 makes area_1_run_1 the friend race. The map
            // holds two default duckparams, one per racer in that race.
            tournamentlist.readrunlist = new[] { "area_1_run_1" };
            tournamentlist.currentindex = 0;
            tournamentducksetting.mapparam map = new tournamentducksetting.mapparam();
            map.duck = new[] { new tournamentducksetting.duckparam(), new tournamentducksetting.duckparam() };
            tournamentducksetting.currentmapdata = new[] { map };
            tournamentducksetting.sfriendduck = true;
            // One chained assignment gives raceres.town and all three back scenes the value
            // "town1".
            raceres.town = onlineselectfriendCtrl.backScene = DuckManagement.backScene = LogInInterface.backscene = "town1";
            raceres.index = "1";
            DuckManagement.nextScene = "onlineselectfriend";
            DuckManagement.sceneEvent = DuckManagement.eventList.select_duck;
            DialogNPCRead.xmltag = "area1_npc2";
        }

        /// <summary>
        /// Builds a UI object with a Button and a child Text named "Text" carrying the label.
        /// Callers attach click listeners to the returned object themselves.
        /// </summary>
        static GameObject Button(string name, GameObject parent, string label, float y)
        {
            GameObject b = Build.Ui(name, parent, 0, y);
            b.AddComponent<Button>();
            Build.Text("Text", b, label);
            return b;
        }

        [Scene("UI Talk with NPC 2")]
        static void LogInScreen()
        {
            Camera cam = Build.Camera();
            // The camera carries FacebookControl and DialogNPCReadFB, and the play reads the NPC's
            // text from the "xmltext" object built below.
            cam.gameObject.AddComponent<FacebookControl>();
            cam.gameObject.AddComponent<DialogNPCReadFB>();
            GameObject canvas = Build.Ui("Canvas");
            Build.Text("xmltext", canvas);
            // The SDK's debug panel: ElneLio hides it (scale 0) three parents above its result text.
            GameObject view = Build.Ui("Viewport", Build.Ui("Scroll", Build.Ui("FB Debug", canvas)));
            ElneLio fb = Build.Obj("Facebook").AddComponent<ElneLio>();
            fb._result = Build.Text("Result", view);
            fb.showdata = false;
            fb.autofriendlist = false;
            // Starts with an empty friend list and autofriendlist off, so friends are not fetched
            // on their own.
            fb.fbfriendlist = new System.Collections.Generic.List<ElneLio.FB_ID_PICTURE_NAME_EASY>();
            LogInInterface li = Build.Obj("LogIn").AddComponent<LogInInterface>();
            // Both buttons sit at the same spot (y -200). Only the log-in button gets a click
            // listener here.
            li.LogInButton = Button("LogInButton", canvas, "LOG IN WITH FACEBOOK", -200);
            li.StartButton = Button("StartButton", canvas, "START", -200);
            li.LogInButton.GetComponent<Button>().onClick.AddListener(li.OnClickLogIn);
        }

        /// <summary>
        /// Drops carriage returns and turns line feeds into " | ", so "a\r\nb" prints as "a | b" on
        /// one console line.
        /// </summary>
        static string Line(string s) { return s.Replace("\r", "").Replace("\n", " | "); }

        /// <summary>Presses the log-in button and plays frames until the screen shows start or the log-in button again.</summary>
        public static int LogIn(bool print)
        {
            LogInInterface li = UnityEngine.Object.FindObjectOfType<LogInInterface>();
            li.LogInButton.GetComponent<Button>().onClick.Invoke();
            if (print) Console.WriteLine("click LOG IN -> " + GameObject.Find("xmltext").GetComponent<Text>().text);
            int frames = 0;
            // The loop stops after 30 frames at most. It stops sooner when the start button turns
            // active (signed in) or when ElneLio.mfb.status is negative while the log-in button is
            // active (failed or cancelled). The frame count is returned.
            while (frames < 30 && !li.StartButton.activeSelf && !(ElneLio.mfb.status < 0 && li.LogInButton.activeSelf))
            {
                Host.Frame();
                frames++;
                if (print) Console.WriteLine("  frame " + frames + ": sign-in status " + ElneLio.mfb.status + ", id " + ElneLio.mfb.id);
            }
            if (print) Console.WriteLine("  buttons: log in " + li.LogInButton.activeSelf + ", start " + li.StartButton.activeSelf
                + "; says: " + GameObject.Find("xmltext").GetComponent<Text>().text);
            return frames;
        }

        [Play("UI Talk with NPC 2")]
        static void PlayLogIn()
        {
            FBAccount me = World();
            FromTown();
            Host.Frame();
            Console.WriteLine("NPC says: " + GameObject.Find("xmltext").GetComponent<Text>().text);
            Console.WriteLine("-- sign in with no Facebook account on this device (the user cancels):");
            // With no account set, the first sign-in is the cancelled case. The account is
            // assigned only before the second LogIn.
            FB.Account = null;
            LogIn(true);
            Console.WriteLine("  Facebook says: " + Line(ElneLio.mfb._result.text));
            Console.WriteLine("-- sign in as " + me.name + " with " + me.friends.Count + " friends:");
            FB.Account = me;
            LogIn(true);
            // Friends are read back through the indexed keys FB_friend.id.<i>, .name.<i> and
            // .pic.<i>, for i from 0 below FB_friend.count.
            for (int i = 0; i < PlayerPrefs.GetInt("FB_friend.count"); i++)
                Console.WriteLine("  saved friend " + i + ": " + PlayerPrefs.GetString("FB_friend.id." + i) + " "
                    + PlayerPrefs.GetString("FB_friend.name." + i) + " " + PlayerPrefs.GetString("FB_friend.pic." + i));
            Console.WriteLine("  own id saved: " + PlayerPrefs.GetString("FB_friend.id"));
            // Downloads with the current updatedata.id, which this run last set in FriendGame,
            // unless the sign-in changed it. The print shows whichever id is used.
            WWW mine = new WWW(updatedata.download());
            Console.WriteLine("  server has for " + updatedata.id + ": " + WWW.UnEscapeURL(mine.text));
            LogInInterface li = UnityEngine.Object.FindObjectOfType<LogInInterface>();
            // Saves the friend list and then loads a fresh FBUserContainer, so the printed ids and
            // names come from the stored XML rather than the live list.
            li.friendList.Save();
            Console.WriteLine("  friend list kept as XML, loaded back: "
                + string.Join(", ", FBUserContainer.Load().FBUsers.Select(u => u.id + " " + u.name)));
        }

        [Scene("onlineselectfriend")]
        static void SelectFriend()
        {
            Build.Camera();
            // The duck picture prefab: DuckSpriteManagement over its parts.
            GameObject duck = Host.Prefab("DuckMaster", typeof(DuckSpriteManagement));
            GameObject body = Host.Prefab("body", typeof(SpriteRenderer));
            body.transform.SetParent(Host.Prefab("DuckAll").transform, false);
            body.transform.parent.SetParent(duck.transform, false);
            foreach (string p in new[] { "hair", "eyeFront", "eyeBack", "textureBody", "hat", "costume" })
                Host.Prefab(p, typeof(SpriteRenderer)).transform.SetParent(body.transform, false);
            Resources.Register("duck_animator/_pref/DuckMaster", duck);

            GameObject canvas = Build.Ui("Canvas");
            GameObject panel = Build.Ui("Panel", canvas, 0, 500);
            GameObject list = Build.Ui("friendCnt", panel);
            // A single FriendButton template sits under friendCnt at (-300, 400). FriendButton(id)
            // later finds buttons by path under the same parent, named by friend id.
            GameObject friend = Build.Ui("FriendButton", list, -300, 400);
            friend.AddComponent<Button>();
            friend.AddComponent<RawImage>();
            friend.AddComponent<LoadImage>();
            Build.Text("FriendName", friend);
            Build.Text("Text name", Build.Ui("BG", Build.Ui("Player", friend)));
            GameObject ducks = Build.Ui("Friend Ducks", panel, 0, 1100);
            Build.Text("sHeading", ducks);
            // The "res" text is fully transparent (alpha 0), so it stays in the scene without
            // being visible.
            Build.Text("res", ducks).color = new Color(0, 0, 0, 0);
            Build.Text("Duck Name", ducks);
            // One "<letter>Number" text per level, for r, s, f, c, j, i and e.
            foreach (string n in new[] { "r", "s", "f", "c", "j", "i", "e" }) Build.Text(n + "Number", ducks);
            Build.Ui("Duck Slot Selected", ducks).AddComponent<Image>().sprite = new Sprite("slot selected", 1, 1);
            Build.Ui("Duck Slot Unselected", ducks).AddComponent<Image>().sprite = new Sprite("slot", 1, 1);
            for (int i = 0; i < 6; i++)
            {
                // Six slots named "Duck Slot 1" to "Duck Slot 6" at x -500 + 200i, that is -500,
                // -300, -100, 100, 300, 500. Each holds an object d<i> and a text duckname<i>.
                GameObject slot = Build.Ui("Duck Slot " + (i + 1), ducks, -500 + 200 * i, 0);
                slot.AddComponent<Image>();
                Build.Obj("d" + i, slot);
                Build.Text("duckname" + i, slot);
            }
            // The GO, OTHER FRIEND and BACK buttons call the controller's go, selectfriend and
            // back.
            onlineselectfriendCtrl ctrl = Build.Obj("onlineselectfriend").AddComponent<onlineselectfriendCtrl>();
            Button("go", ducks, "GO", -400).GetComponent<Button>().onClick.AddListener(ctrl.go);
            Button("friends", ducks, "OTHER FRIEND", -500).GetComponent<Button>().onClick.AddListener(ctrl.selectfriend);
            Button("back", canvas, "BACK", -600).GetComponent<Button>().onClick.AddListener(ctrl.back);
        }

        /// <summary>The way in: signed in on the log-in screen, then (START, duckManagement's select) this screen.</summary>
        public static void SignedInThenSelectFriend()
        {
            FBAccount me = World();
            FromTown();
            // The account is set before the log-in scene loads, so the single LogIn call signs in
            // rather than cancelling.
            FB.Account = me;
            Host.LoadScene("UI Talk with NPC 2");
            Host.Frame();
            LogIn(false);
            // Save index "0" picks the first of the player's ducks, as the duck select would,
            // before this screen opens.
            DuckManagement.selectSaveIndex = "0";
            Host.LoadScene("onlineselectfriend");
            Host.Frame();
        }

        public static GameObject FriendButton(string id) { return GameObject.Find("Canvas/Panel/friendCnt/" + id); }

        static void ShowFriendDucks()
        {
            // Prints the heading, the best duck's name, the levels in r, j, s, f, c, i, e order,
            // the path of every non-null entry in ducklist and the panel's y position.
            Console.WriteLine("  " + GameObject.Find("sHeading").GetComponent<Text>().text + ": best "
                + GameObject.Find("Duck Name").GetComponent<Text>().text + ", levels "
                + string.Join(" ", new[] { "r", "j", "s", "f", "c", "i", "e" }.Select(n => n + GameObject.Find(n + "Number").GetComponent<Text>().text))
                + "; ducks shown: " + string.Join(", ", onlineselectfriendCtrl.ducklist.Where(d => d != null).Select(d => Game.Path(d.transform)))
                + "; panel y " + GameObject.Find("Panel").transform.localPosition.y);
        }

        [Play("onlineselectfriend")]
        static void PlaySelectFriend()
        {
            SignedInThenSelectFriend();
            Console.WriteLine("signed in as " + PlayerPrefs.GetString("FB_friend.id") + ", in " + Application.loadedLevelName);
            Host.Frame();
            Transform list = GameObject.Find("friendCnt").transform;
            // Lists every child of friendCnt with its name, label, y position and picture texture.
            // This shows how many buttons the screen built from the saved friends.
            for (int i = 0; i < list.childCount; i++)
            {
                Transform b = list.GetChild(i);
                Texture pic = b.GetComponent<RawImage>().texture;
                Console.WriteLine("  friend button " + b.name + " '" + b.Find("FriendName").GetComponent<Text>().text + "' at y "
                    + b.localPosition.y + ", picture " + (pic == null ? "none" : pic.name));
            }
            onlineselectfriendCtrl ctrl = UnityEngine.Object.FindObjectOfType<onlineselectfriendCtrl>();
            Console.WriteLine("-- click Cleo (never played):");
            // Friend 1003 never uploaded anything, so this click shows the screen's result for a
            // friend with no server data.
            ctrl.click(FriendButton("1003"));
            Host.Frames(2);
            ShowFriendDucks();
            Console.WriteLine("-- click Ben, then Anna while Ben's ducks load:");
            // No frames pass between the two clicks, so the click on 1001 arrives while 1002's
            // request may still be pending. The print then shows which friend's ducks end up on
            // screen.
            ctrl.click(FriendButton("1002"));
            ctrl.click(FriendButton("1001"));
            Host.Frames(2);
            ShowFriendDucks();
            Console.WriteLine("-- OTHER FRIEND, click Anna:");
            // The panel's y is printed right after OTHER FRIEND is pressed, before 1001 is clicked
            // again.
            GameObject.Find("friends").GetComponent<Button>().onClick.Invoke();
            Console.WriteLine("  panel y " + GameObject.Find("Panel").transform.localPosition.y);
            ctrl.click(FriendButton("1001"));
            Host.Frames(2);
            ShowFriendDucks();
            Console.WriteLine("-- GO:");
            GameObject.Find("go").GetComponent<Button>().onClick.Invoke();
            Host.Frame();
            // matchFacebook, matchID, gold and tournamentlist.currentindex are read one frame
            // after GO is pressed.
            Console.WriteLine("  race against " + onlineselectfriendCtrl.matchFacebook + "'s duck " + onlineselectfriendCtrl.matchID
                + " for " + onlineselectfriendCtrl.gold + " gold; race " + tournamentlist.currentindex + " of the friend race list");
        }
    }
}
