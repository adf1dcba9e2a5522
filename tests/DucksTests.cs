/*
 * Checks the duck save data, the duck management scene and duck drawing against the engine stubs.
 * Each test starts a scene with Game.Start and saves ducks with Ducks.Three. It drives clicks and
 * frames through Ducks and Host, then checks PlayerPrefs, the loaded scene name and the sprites on
 * the drawn ducks. The tests share static state: DuckManagement's static fields, PlayerPrefs and
 * CoinSystem.coinInPocket. So a test sets any such value that matters to it before the step that
 * reads it.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DucksTests
{
    /// <summary>
    /// The static scene settings are written before Game.Start so the scene sees them when it
    /// loads. One Host.Frame then runs before the manager is looked up.
    /// </summary>
    static DuckManagement Open(DuckManagement.eventList mode, string back = "town1", string next = "onlineselectfriend")
    {
        DuckManagement.sceneEvent = mode; DuckManagement.backScene = back; DuckManagement.nextScene = next;
        Game.Start("duckManagement");
        Ducks.Three();
        Host.Frame();
        return Object.FindObjectOfType<DuckManagement>();
    }
    /// <summary>
    /// GameObject.Find returns only active objects, so this is null both for a slot with no duck
    /// and for a hidden one. With three ducks, Slot(3) is null.
    /// </summary>
    static GameObject Slot(int i) { return GameObject.Find("Camera" + i + "/DuckMaster" + i); }
    static bool Worn(GameObject duck, string part)
    {
        // Find gives null for a missing part, so a wrong part name fails here with a null
        // reference rather than returning false.
        Transform t = duck.transform.Find("DuckAll/body/" + part);
        return t.gameObject.activeInHierarchy && t.GetComponent<SpriteRenderer>().enabled;
    }
    static string Sprite(GameObject duck, string part) { return duck.transform.Find("DuckAll/body/" + part).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void SavedDucksGetNewIdsAndDeletingKeepsTheOthers()
    {
        // After Ducks.Three the group list reads 1,2,3. Deletion takes a zero-based list position,
        // not an id, so deleteDuckData(1) removes id 2 and its keys.
        Game.Start("duckDrawing");
        Ducks.Three();
        Assert.Equal("1,2,3", PlayerPrefs.GetString("duckGroupData"));
        Assert.Equal(160f, PlayerPrefs.GetFloat("duckData1_expRun"));
        DuckCreator.deleteDuckData(1);
        Assert.Equal("1,3", PlayerPrefs.GetString("duckGroupData"));
        Assert.False(PlayerPrefs.HasKey("duckData2_name"));
        // The new duck gets id 4, not the freed 2, so ids are not reused.
        Ducks.Create("PIP", 1, 1, 1, 0, 0, "", "", "");
        Assert.Equal("1,3,4", PlayerPrefs.GetString("duckGroupData"));
        DuckCreator.duckGroupData.Clear();
        DuckCreator.loadData();
        Assert.Equal(new object[] { "1", "3", "4" }, DuckCreator.duckGroupData.ToArray());
        // After the reload the list is 1,3,4: position 2 exists and position 3 does not.
        Assert.True(DuckCreator.hasIndexSave(2));
        Assert.False(DuckCreator.hasIndexSave(3));
        for (int i = 0; i < 3; i++) DuckCreator.deleteDuckData(0);
        Assert.False(PlayerPrefs.HasKey("duckGroupData"));
        DuckCreator.loadData();
        Assert.Empty(DuckCreator.duckGroupData);
        // The list key is gone after the last delete, yet the next id is 5: the id count outlives
        // the list.
        Ducks.Create("NEXT", 1, 1, 1, 0, 0, "", "", "");
        Assert.Equal("5", PlayerPrefs.GetString("duckGroupData"));
    }

    [Fact]
    public void DucksGoToJsonAndAFriendsDuckIsBuiltFromIt()
    {
        Game.Start("duckDrawing");
        Ducks.Three();
        DuckCreator.deleteDuckData(0);
        // The JSON is written for six entries. The appended "stale" id comes out as an empty
        // entry, after the remaining ids 2 and 3.
        DuckCreator.duckGroupData.Add("stale");
        string json = DuckSaveDataToJson.createJson();
        var all = JsonUtility.FromJson<DuckSaveDataToJson.AllDuckData>(json);
        Assert.Equal(new[] { "2", "3", "", "", "", "" }, all.duckData.Select(d => d.id));
        Assert.Equal("QUACKERS", all.duckData[0].name);
        // The friend's object is named prefix plus id. An id missing from the JSON (42) keeps the
        // clone name and the default hair0.
        GameObject friend = DuckSaveDataToJson.newDuckByJson(json, "3", "fb7_");
        Assert.Equal("fb7_3", friend.name);
        Assert.Equal("hair3", Sprite(friend, "hair"));
        Assert.Equal(new Color(1, 136 / 255f, 0), friend.transform.Find("DuckAll/body").GetComponent<SpriteRenderer>().color);
        Assert.True(Worn(friend, "costume"));
        GameObject unknown = DuckSaveDataToJson.newDuckByJson(json, "42", "fb7_");
        Assert.Equal("DuckMaster(Clone)", unknown.name);
        Assert.Equal("hair0", Sprite(unknown, "hair"));
    }

    [Fact]
    public void SelectDuckShowsTheDucksLevelsAndLoadsTheNextScene()
    {
        DuckManagement m = Open(DuckManagement.eventList.select_duck);
        Assert.Equal("SELECT DUCK", GameObject.Find("Heading").GetComponent<Text>().text);
        Assert.Null(Slot(3));
        // Slot 4 holds no duck, so the status panel and button2 stay hidden.
        Ducks.Slot(4);
        Assert.False(m.statusPanel.activeSelf);
        Assert.False(m.button2.activeSelf);
        Ducks.Slot(2);
        Assert.Equal("DOT", m.showDuckName.text);
        Assert.Equal("4", m.showRuning.text);
        Assert.False(m.npc.activeSelf);
        Ducks.Button("select");
        // The stored value is the slot index "2", not the id of that duck, which is 3.
        Assert.Equal("2", DuckManagement.selectSaveIndex);
        Assert.Equal("onlineselectfriend", Application.loadedLevelName);
    }

    [Fact]
    public void ManageDeletesAndReloadsButKeepsTheLastDuck()
    {
        Open(DuckManagement.eventList.delete_for_manage);
        Ducks.Slot(0);
        Ducks.Button("delete");
        Assert.Equal("duckManagement", Application.loadedLevelName);
        Assert.Equal("2,3", PlayerPrefs.GetString("duckGroupData"));
        Assert.Null(Slot(2));
        Ducks.Slot(1);
        Ducks.Button("delete");
        DuckManagement m = Object.FindObjectOfType<DuckManagement>();
        // Only one duck is left here. Its panel shows but button2 stays hidden, so the last duck
        // cannot be deleted.
        Ducks.Slot(0);
        Assert.True(m.statusPanel.activeSelf);
        Assert.False(m.button2.activeSelf);
    }

    [Fact]
    public void BuyAsksBeforeRemovingAndGoesToTheCreationScreen()
    {
        DuckManagement m = Open(DuckManagement.eventList.delete_for_buy);
        Transform popup = GameObject.Find("Replace Comfirmation Panel").transform;
        Ducks.Slot(1);
        // Delete buttons are numbered from one: slot 1's button is BDeleteSlot2.
        Assert.NotNull(GameObject.Find("BDeleteSlot2"));
        Assert.Null(GameObject.Find("BDeleteSlot1"));
        Ducks.Button("BDeleteSlot2");
        // The popup is shown at local y 0. Cancel moves it to world y -2400, and nothing is
        // removed until Okay.
        Assert.Equal(0, popup.localPosition.y);
        Assert.Equal("DO YOU REALLY WANT TO REMOVE QUACKERS ?", GameObject.Find("Quit Confirmation/Text").GetComponent<Text>().text);
        Ducks.Button("B Cancel Replace");
        Assert.Equal(-2400, popup.position.y);
        Assert.Equal("1,2,3", PlayerPrefs.GetString("duckGroupData"));
        // The generic delete button opens the same popup for the selected duck.
        Ducks.Button("delete");
        Assert.Equal(0, popup.localPosition.y);
        Ducks.Button("B Okay Replace");
        // Confirming removes slot 1's duck (id 2), leaving "1,3".
        Assert.Equal("1,3", PlayerPrefs.GetString("duckGroupData"));
        Assert.Equal("UI Duck Creation", Application.loadedLevelName);
    }

    [Fact]
    public void HatIsTriedOnOneDuckThenSavedAndBackRefundsThePocket()
    {
        // The item id is a static field, so it is set before Open starts the scene.
        DuckManagement.currentItemIdSelect = 3;
        Open(DuckManagement.eventList.hat_to_duck, "town1", "shop");
        PlayerPrefs.SetFloat("coin", 400);
        CoinSystem.coinInPocket = 100;
        Ducks.Slot(0);
        Assert.Equal("hat3", Sprite(Slot(0), "hat"));
        Ducks.Slot(1);
        // Trying the hat on slot 1 takes it off slot 0. Slot 1's saved hat stays 1 until select.
        Assert.False(Worn(Slot(0), "hat"));
        Assert.Equal("hat3", Sprite(Slot(1), "hat"));
        Assert.Equal(1, PlayerPrefs.GetInt("duckData2_hat"));
        Ducks.Button("select");
        Assert.Equal(3, PlayerPrefs.GetInt("duckData2_hat"));
        // On select the pocket is spent: coinInPocket falls from 100 to 0 and the saved 400 coins
        // stay as they are.
        Assert.Equal(0, CoinSystem.coinInPocket);
        Assert.Equal(400, PlayerPrefs.GetFloat("coin"));
        Assert.Equal("shop", Application.loadedLevelName);

        DuckManagement.sceneEvent = DuckManagement.eventList.costume_to_duck;
        Host.LoadScene("duckManagement");
        Host.Frame();
        CoinSystem.coinInPocket = 100;
        Ducks.Slot(2);
        Assert.Equal("costume3", Sprite(Slot(2), "costume"));
        // Back puts the pocket into the saved coins (400 + 100 = 500) and shows Loading at scale
        // one. The scene changes only after the next frame, and the tried costume is not saved (it
        // stays 1).
        Object.FindObjectOfType<DuckManagement>().onClick(GameObject.Find("back"));
        Assert.Equal(Vector3.one, GameObject.Find("Loading").transform.localScale);
        Assert.Equal(500, PlayerPrefs.GetFloat("coin"));
        Host.Frame();
        Assert.Equal("town1", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("duckData3_costume"));
    }

    [Fact]
    public void DucksAreDrawnFromTheirSavedParts()
    {
        Game.Start("duckDrawing");
        Ducks.Three();
        GameObject a = GameObject.Find("Duck A"), c = GameObject.Find("Empty Duck");
        // The string is the save index, so "2" draws the duck saved under duckData3. The scale is
        // 2, and passing 10 gives the hat sorting order 17.
        a.GetComponent<DuckSpriteManagement>().spriteRefresh("2", 2f, 10);
        Assert.Equal("eye3", Sprite(a, "eyeBack"));
        Assert.Equal(new Color(0, 1, 0), a.transform.Find("DuckAll/body/textureBody").GetComponent<SpriteRenderer>().color);
        Assert.False(Worn(a, "hat"));
        Assert.Equal(2f, a.transform.localScale.x);
        Assert.Equal(17, a.transform.Find("DuckAll/body/hat").GetComponent<SpriteRenderer>().sortingOrder);
        // changeSprite changes only the drawing: duckData3_hat stays 0.
        a.GetComponent<DuckSpriteManagement>().changeSprite("2", DuckSpriteManagement.CustomSpriteList.hat, 2);
        Assert.True(Worn(a, "hat"));
        Assert.Equal(0, PlayerPrefs.GetInt("duckData3_hat"));
        a.GetComponent<DuckSpriteManagement>().spriteRefresh("0", 0f, 0);
        Assert.Equal(Color.white, a.transform.Find("DuckAll/body/textureBody").GetComponent<SpriteRenderer>().color);
        // An id with no save ("3" with three ducks), a negative id and a non-number all hide every
        // renderer.
        foreach (string empty in new[] { "-1", "3", "x" })
        {
            c.GetComponent<DuckSpriteManagement>().spriteRefresh(empty, 0f, 0);
            Assert.DoesNotContain(c.GetComponentsInChildren<SpriteRenderer>(), r => r.enabled);
        }
        // In contrast, 9999 draws default parts (hair0) with the first renderer shown and no
        // costume.
        c.GetComponent<DuckSpriteManagement>().spriteRefresh("9999", 0f, 0);
        Assert.Equal("hair0", Sprite(c, "hair"));
        Assert.True(c.GetComponentsInChildren<SpriteRenderer>().First().enabled);
        Assert.False(Worn(c, "costume"));
    }

    [Fact]
    public void DuckPlaysLoopsOrNTimesBlinksAndShowsItsCostumeOnlyWhenItHasOne()
    {
        Game.Start("duckDrawing");
        Ducks.Three();
        GameObject a = GameObject.Find("Duck A"), b = GameObject.Find("Duck B");
        a.GetComponent<DuckSpriteManagement>().spriteRefresh("0", 0f, 0);
        b.GetComponent<DuckSpriteManagement>().spriteRefresh("1", 0f, 0);
        var ctl = a.GetComponent<DuckSpriteAnimationControl>();
        Animator an = a.GetComponent<Animator>();
        Host.Frame();
        // The state is checked only after a frame, because the animator reports its state after an
        // update.
        Assert.True(an.GetCurrentAnimatorStateInfo(0).IsName("stand"));
        DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.run);
        Host.Frames(150);
        Assert.True(an.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);
        DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.stand);
        // Switching to stand sets iteration to -1.
        Assert.Equal(-1, ctl.iteration);
        Host.Frames(60);
        Assert.True(an.GetCurrentAnimatorStateInfo(0).normalizedTime > 1);
        DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.jumpWing, 2);
        Host.Frames(20);
        // Starting jumpWing again with a new count restarts it; the bounds that follow are taken
        // from that restart.
        DuckSpriteAnimationControl.setPlay(a, DuckSpriteAnimationControl.ActingList.jumpWing, 9);
        Host.Frames(90);
        Assert.InRange(an.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.75f, 0.9f);
        Host.Frames(60);
        Assert.InRange(an.GetCurrentAnimatorStateInfo(0).normalizedTime, 1.75f, 1.9f);

        GameObject body = a.transform.Find("DuckAll/body").gameObject, close = body.transform.Find("eyeClose").gameObject;
        int blinks = 0;
        // A blink is counted each time eyeClose turns from inactive to active. Over 1200 frames
        // the count must be between 2 and 20.
        for (int i = 0; i < 1200; i++) { bool was = close.activeSelf; Host.Frame(); if (!was && close.activeSelf) blinks++; }
        Assert.InRange(blinks, 2, 20);
        ctl.showHurtEye = true; ctl.showWing = true;
        // The hurt-eye and wing flags take effect only on the next frame.
        Host.Frame();
        Assert.True(ctl.eyeHurt.activeSelf && ctl.wing.activeSelf);
        Assert.False(ctl.eyeFront.activeSelf || ctl.eyeBack.activeSelf);
        ctl.showHurtEye = false; ctl.lockEyeBlinks = true; ctl.showWing = false;
        Host.Frame();
        Assert.True(ctl.eyeFront.activeSelf && !close.activeSelf && !ctl.eyeHurt.activeSelf && !ctl.wing.activeSelf);

        // Duck A was drawn from save 0, which has no costume, so asking to show it leaves it
        // hidden. Duck B's costume follows the flag.
        ctl.CostumeVisible(true);
        Assert.False(Worn(a, "costume"));
        var bc = b.GetComponent<DuckSpriteAnimationControl>();
        bc.CostumeVisible(false);
        Assert.False(Worn(b, "costume"));
        bc.CostumeVisible(true);
        Assert.True(Worn(b, "costume"));
    }

    [Fact]
    public void LevelsFollowExperienceUpToTheCap()
    {
        Game.Start("duckDrawing");
        AccessData.currentsave = "7";
        // Level 2 starts at exactly 50 exp: 49 is still level 1.
        Assert.Equal(1, AccessData.ExptoLevel(49));
        Assert.Equal(2, AccessData.ExptoLevel(50));
        Assert.Equal(5, AccessData.ExptoLevel(AccessData.LevelToExp(5)));
        AccessData.setExp(AccessData.typeEXP.expSwim, AccessData.LevelToExp(99) - 10);
        // Adding 500 when 10 short of level 99 stores exactly the level-99 exp, and expadd is set.
        AccessData.addExp(AccessData.typeEXP.expSwim, 500);
        Assert.True(selecttrain.expadd);
        Assert.Equal(AccessData.LevelToExp(99), AccessData.getExp(AccessData.typeEXP.expSwim));
        // At the cap a further add is refused: expadd turns false and currentExp equals oldExp.
        AccessData.addExp(AccessData.typeEXP.expSwim, 5);
        Assert.False(selecttrain.expadd);
        Assert.Equal(AccessData.currentExp, AccessData.oldExp);
    }
}
