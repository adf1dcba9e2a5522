/*
 * Drives the online flow against a local test host: signing in with the FB account stub, storing
 * the friend list in PlayerPrefs and XML, uploading save data with a signed request, and picking a
 * friend's duck to race. LogInScreen and FriendScreen bring scenes to a starting point through
 * OnlineScenes and return the screen's controller. ElneLio.mfb.status reports the sign-in
 * progress, with 7 on success and a distinct negative code for each failing step. FB.Account,
 * PlayerPrefs and the static fields on onlineselectfriendCtrl are shared between tests, so a test
 * resets statics it changes, such as gold.
 */
using System.Linq;
using EvteVan.Facebook;
using Example;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenriTec.LogIn;

public class OnlineTests
{
    /// <summary>
    /// A settable IResult lets tests feed the result handlers directly with a null, error,
    /// cancelled or empty answer.
    /// </summary>
    class Answer : IResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    /// <summary>
    /// A null account falls back to the world's own account. The log is cleared after the first
    /// frame, so later log checks count only what the sign-in writes.
    /// </summary>
    static LogInInterface LogInScreen(FBAccount account)
    {
        Game.Start("UI Talk with NPC 2");
        FBAccount me = OnlineScenes.World();
        OnlineScenes.FromTown();
        FB.Account = account ?? me;
        Host.Frame();
        Host.log.Clear();
        return Object.FindObjectOfType<LogInInterface>();
    }

    static string Says() { return GameObject.Find("xmltext").GetComponent<Text>().text; }

    static onlineselectfriendCtrl FriendScreen()
    {
        Game.Start("onlineselectfriend");
        // Seeded before sign-in so that later checks can tell whether a click replaced it with a
        // friend's id.
        onlineselectfriendCtrl.matchFacebook = "noduck";
        OnlineScenes.SignedInThenSelectFriend();
        return Object.FindObjectOfType<onlineselectfriendCtrl>();
    }

    static void Click(onlineselectfriendCtrl ctrl, string id)
    {
        ctrl.click(OnlineScenes.FriendButton(id));
        // Two frames let the click's follow-up work finish before the caller makes assertions.
        Host.Frames(2);
    }

    static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    [Fact]
    public void SignInSavesFriendsUploadsDucksAndShowsReady()
    {
        LogInInterface screen = LogInScreen(null);
        OnlineScenes.LogIn(false);

        // Friends are stored as indexed keys (id, name, pic with suffix .0 to .2) plus a count,
        // and the own id is stored under FB_friend.id without an index.
        Assert.Equal(7, ElneLio.mfb.status);
        Assert.Equal(3, PlayerPrefs.GetInt("FB_friend.count"));
        Assert.Equal(new[] { "1001 Anna", "1002 Ben", "1003 Cleo" },
            Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetString("FB_friend.id." + i) + " " + PlayerPrefs.GetString("FB_friend.name." + i)));
        Assert.Equal("http://graph.facebook.com/1002/picture", PlayerPrefs.GetString("FB_friend.pic.1"));
        Assert.Equal("1000", PlayerPrefs.GetString("FB_friend.id"));
        // On success the log-in button is swapped for the start button, and the talk text shows
        // the fb_ready line, which must not be empty.
        Assert.False(screen.LogInButton.activeSelf);
        Assert.True(screen.StartButton.activeSelf);
        Assert.Equal(XMLStringTable.getLine("fb_ready", 0), Says());
        Assert.NotEqual("", Says());

        // the server keeps what was uploaded under the own id, signed with the MD5 of id and salt
        Assert.Equal("1000", updatedata.id);
        // ToHexString produces upper case, so the digest is lower-cased to match the request text.
        Assert.Contains("password=" + System.Convert.ToHexString(System.Security.Cryptography.MD5.HashData(
            System.Text.Encoding.UTF8.GetBytes("1000SALT_PLACEHOLDER"))).ToLowerInvariant(), updatedata.download());
        // Downloading the stored record gives status ok, data01 as the escaped player JSON, and
        // data02 with only the ducks whose id is not empty, named Pip and Wade.
        onlineselectfriendCtrl.MOSAVEDATA saved = JsonUtility.FromJson<onlineselectfriendCtrl.MOSAVEDATA>(new WWW(updatedata.download()).text);
        Assert.Equal("ok", saved.status);
        Assert.Equal(PlayerData.ToJson(), WWW.UnEscapeURL(saved.data01));
        Assert.Equal(new[] { "Pip", "Wade" }, JsonUtility.FromJson<DuckSaveDataToJson.AllDuckData>(WWW.UnEscapeURL(saved.data02))
            .duckData.Where(d => d.id != "").Select(d => d.name));
        // Each sign-in logs exactly two upload rate lines.
        Assert.Equal(2, Host.log.Count(l => l.StartsWith("upload rate:")));
        Assert.All(new[] { updatedata.upload("a", "b"), updatedata.uploadrate("1", 5f), updatedata.download() }, u => Assert.StartsWith("https://", u));

        // the friend list kept, saved as XML and read back; nothing saved reads as no friends
        Assert.Empty(FBUserContainer.Load().FBUsers);
        Assert.Equal(new[] { "Anna", "Ben", "Cleo" }, screen.friendList.FBUsers.Select(u => u.name));
        // A name with XML-special characters checks that Save escapes it and Load reads back the
        // same text.
        screen.friendList.FBUsers[2].name = "Cleo <& \"Co\">";
        screen.friendList.Save();
        FBUser[] back = FBUserContainer.Load().FBUsers;
        Assert.Equal(new[] { "1001", "1002", "1003" }, back.Select(u => u.id));
        Assert.Equal("Cleo <& \"Co\">", back[2].name);
        Assert.Equal("http://graph.facebook.com/1001/picture", back[0].picture);
    }

    [Fact]
    public void CancelledOrBrokenSignInBringsBackTheLogInButton()
    {
        LogInInterface screen = LogInScreen(null);
        FBAccount me = FB.Account;
        // Without an account the flow stops at the first step with status -3, keeps the log-in
        // button, and stores no own id.
        FB.Account = null;
        OnlineScenes.LogIn(false);
        Assert.Equal(-3, ElneLio.mfb.status);
        Assert.True(screen.LogInButton.activeSelf);
        Assert.False(screen.StartButton.activeSelf);
        Assert.False(PlayerPrefs.HasKey("FB_friend.id"));

        // the session ends between the friend list and the own id: the id step fails
        FB.Account = me;
        screen.OnClickLogIn();
        Host.Frame();
        FB.Account = me;
        Host.Frames(3);
        // The friend step has already saved three friends, but the id step fails with -22, leaving
        // FB_friend.id unset and the id at no user.
        Assert.Equal(-22, ElneLio.mfb.status);
        Assert.Equal(3, PlayerPrefs.GetInt("FB_friend.count"));
        Assert.False(PlayerPrefs.HasKey("FB_friend.id"));
        Assert.True(screen.LogInButton.activeSelf);
        Assert.Equal("no user", ElneLio.mfb.id);

        ElneLio fb = ElneLio.mfb;
        // Each handler maps its failure to its own code: null is -1, an error is -2, an empty
        // friend answer is -14, and a cancelled id answer is -23.
        fb.HandleResult(null);
        Assert.Equal(-1, fb.status);
        fb.HandleResult(new Answer { Error = "denied" });
        Assert.Equal(-2, fb.status);
        fb.HandleResultFriend(new Answer { RawResult = "" });
        Assert.Equal(-14, fb.status);
        fb.HandleResultMe(new Answer { Cancelled = true });
        Assert.Equal(-23, fb.status);

        // trying again signs in
        OnlineScenes.LogIn(false);
        // A later full sign-in succeeds despite the earlier failures, so nothing from a failed
        // attempt blocks a retry.
        Assert.Equal("1000", PlayerPrefs.GetString("FB_friend.id"));
        Assert.True(screen.StartButton.activeSelf);
    }

    [Fact]
    public void FriendClickShowsTheBestDuckAndGoStartsTheRace()
    {
        onlineselectfriendCtrl ctrl = FriendScreen();
        Host.Frame();
        GameObject anna = OnlineScenes.FriendButton("1001"), cleo = OnlineScenes.FriendButton("1003");
        Assert.Equal("Anna", anna.transform.Find("FriendName").GetComponent<Text>().text);
        Assert.Equal("Ben", OnlineScenes.FriendButton("1002").transform.Find("Player/BG/Text name").GetComponent<Text>().text);
        // Friend buttons are laid out 150 units apart going down, the template button is not left
        // under friendCnt, and a friend without a picture URL gets no texture.
        Assert.Equal(-150, OnlineScenes.FriendButton("1002").transform.localPosition.y - anna.transform.localPosition.y);
        Assert.Null(GameObject.Find("Canvas/Panel/friendCnt/FriendButton"));
        Assert.Equal("http://graph.facebook.com/1001/picture", anna.GetComponent<RawImage>().texture.name);
        Assert.Null(cleo.GetComponent<RawImage>().texture);

        // The second click arrives while the first is still being handled, so it is refused with
        // the break click log line, and Anna's duck is the one shown.
        ctrl.click(anna);
        ctrl.click(cleo);
        Host.Frames(2);
        Assert.Contains("****** break click.", Host.log);
        // Showing a duck fills the heading, the name, the seven stat numbers and the first
        // selected slot, moves the panel to y -1100, and stores the match id, duck id and data for
        // the race.
        Assert.Equal("Anna 's Duck", TextOf("sHeading"));
        Assert.Equal("Puddles", TextOf("Duck Name"));
        Assert.Equal("4 2 7 3 4 2 1", string.Join(" ", new[] { "r", "j", "s", "f", "c", "i", "e" }.Select(n => TextOf(n + "Number"))));
        Assert.Equal("slot selected", GameObject.Find("Duck Slot 1").GetComponent<Image>().sprite.name);
        Assert.Equal(-1100, GameObject.Find("Panel").transform.localPosition.y);
        Assert.Equal(1, GameObject.Find("d1").transform.childCount);
        Assert.Equal("1001", onlineselectfriendCtrl.matchFacebook);
        Assert.Equal("1", onlineselectfriendCtrl.matchID);
        Assert.Equal(1250, onlineselectfriendCtrl.matchData[2]);

        // go loads one of the race scenes matched by the pattern, pays 50 gold and sets the
        // tournament index to 1. Gold is static, so it is reset here.
        ctrl.go();
        Host.Frame();
        Assert.Matches("^area_[1-5]_run_[12]$", Application.loadedLevelName);
        Assert.Equal(50, onlineselectfriendCtrl.gold);
        Assert.Equal(1, tournamentlist.currentindex);
        onlineselectfriendCtrl.gold = 0;
    }

    [Fact]
    public void FriendWithoutDucksLeavesTheListAndAnotherFriendReplacesTheDucks()
    {
        onlineselectfriendCtrl ctrl = FriendScreen();
        Host.Frame();
        Host.UnmapHost("api.duckgame.example");   // offline: the download fails
        Click(ctrl, "1001");
        // When the download fails, the panel stays at y 0.
        Assert.Equal(0, GameObject.Find("Panel").transform.localPosition.y);
        Host.MapHost("api.duckgame.example", "127.0.0.1:" + GameWebServer.Port);
        // Cleo has no ducks, so her heading shows but the panel stays down and matchFacebook keeps
        // noduck.
        Click(ctrl, "1003");
        Assert.Equal("Cleo 's Duck", TextOf("sHeading"));
        Assert.Equal(0, GameObject.Find("Panel").transform.localPosition.y);
        Assert.Equal("noduck", onlineselectfriendCtrl.matchFacebook);

        Click(ctrl, "1001");
        // selectfriend returns the panel to y 0 after Anna's duck was opened.
        ctrl.selectfriend();
        Assert.Equal(0, GameObject.Find("Panel").transform.localPosition.y);
        Click(ctrl, "1002");
        // Ben's duck replaces the earlier ones: only one DuckSpriteManagement remains (10021), d1
        // is emptied, and slot 2 shows the unselected sprite.
        Assert.Equal("Bill", TextOf("Duck Name"));
        Assert.Equal(new[] { "10021" }, Object.FindSceneObjectsOfType(typeof(DuckSpriteManagement)).Select(d => ((Component)d).name));
        Assert.Equal(0, GameObject.Find("d1").transform.childCount);
        Assert.Equal("slot", GameObject.Find("Duck Slot 2").GetComponent<Image>().sprite.name);
        Assert.Equal("1002", onlineselectfriendCtrl.matchFacebook);
    }
}
