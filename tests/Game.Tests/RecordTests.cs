/*
 * Drives saving and loading through the game's own screens. Each test starts a run with Kit, lets
 * a level FSM grant items or set events, and opens the record panel with Q or through the system
 * page. It then clicks slot buttons and checks the slot rows and the state a load brings back.
 * NewInstall empties the save folder so the slots begin empty, and Row and Info read one slot row
 * under the panel clone.
 */
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Kit;

public class RecordTests
{
    const string Rows = "RecordPanel/ScrollRect/Viewport/Content/";

    // Record fixes its folder once per process, so a new install is that folder removed.
    static void NewInstall()
    {
        // The delete is recursive, so saves left by an earlier test in the same process go too.
        // The check is needed because Directory.Delete throws when the folder is absent.
        if (Directory.Exists(Record.RecordPath)) Directory.Delete(Record.RecordPath, true);
    }

    static Transform Row(int i)
    {
        // Kit.UI gives null for a missing row, so asking for a row past the list throws here
        // instead of returning null.
        return Kit.UI("RecordPanel(Clone)/ScrollRect/Viewport/Content/Item (" + i + ")").transform;
    }

    static string Info(int i)
    {
        return Txt("Info", Row(i));
    }

    static RPG_GetItem Get(int id, int num)
    {
        return new RPG_GetItem { item = ResMgr.QueryItem(id), num = num, bCenterTip = false };
    }

    [Fact]
    public void SaveWithQThenLoadFromTheLoginRestoresTheTeamTheBagAndTheEvents()
    {
        // Hero 1 joins first and takes control, so the load must give back ID 1 under control and
        // the battle order 1, 2.
        Player p = Kit.Play(1, 2);
        // This runs after Play has already booted. The record folder is fixed per process, so
        // earlier tests' saves stay in it until it is removed.
        NewInstall();
        // The slot summary shows this place name in 【】, and the loaded game shows it in its
        // scene-name panel.
        new GameObject("Place").AddComponent<SP_SceneName>().m_Location = "上清观";
        // With doneOn null the transitions read "FINISHED>Done >Done", so an event with an empty
        // name also leads to Done. Two frames let the FSM enter Run and act.
        Level(null, Get(Money, 500), Get(RedDrug, 3), Get(Sword, 1), new RPG_EventSet { eventID = 100 });
        Program.Run(2);
        p.m_Equip.PutOn((ItemEquipData)ResMgr.QueryItem(Sword));
        p.myTr.position = new Vector3(5, 0, 7);
        p.myTr.rotation = Quaternion.Euler(0, 90, 0);
        ResMgr.curCam.backgroundColor = new Color(0.1f, 0.2f, 0.3f, 0.4f);
        // After one frame the camera's pose is recorded; the load must restore exactly this pose.
        Program.Run(1);
        Vector3 cam = ResMgr.curCam.transform.position;
        Quaternion camRot = ResMgr.curCam.transform.rotation;
        Program.Key("Q");
        Program.Click(Rows + "Item (0)/SaveButton");
        Program.Run(1);
        Assert.Contains("【上清观】", Info(0));
        Assert.Contains("李朔", Info(0));
        Assert.Contains("幽光", Info(0));
        Program.Key("Escape");
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
        Assert.False(ResMgr.mainIsOpen);

        // The game started again, then Load on the login screen.
        Kit.ToLogin();
        Program.Click("LoginPanel/Load");
        Program.Wait(0.7f);
        // Slot 1 was never saved, so its load button stays hidden.
        Assert.False(Row(1).Find("LoadButton").gameObject.activeSelf);
        Program.Click(Rows + "Item (0)/LoadButton");
        Program.Wait(2);
        Assert.Equal("demo", SceneManager.GetActiveScene().name);
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
        Player q = ResMgr.curCtrlPlayer;
        Assert.Equal(1, q.m_Data.ID);
        Assert.Equal(new[] { 1, 2 }, Team.Get.QueryOrderedBattle().ConvertAll(x => x.m_Data.ID).ToArray());
        Assert.Equal(new Vector3(5, 0, 7), q.myTr.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), q.myTr.rotation);
        Assert.Equal(cam, ResMgr.curCam.transform.position);
        Assert.Equal(camRot, ResMgr.curCam.transform.rotation);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.4f), ResMgr.curCam.backgroundColor);
        Assert.Equal(Sword, q.m_Equip.weapon.ID);
        // The drug shortcut was never set here, yet after the load it holds the red drug the level
        // granted.
        Assert.Equal(RedDrug, q.drugCut.ID);
        Assert.Equal(500, Team.Get.bag.money);
        Assert.Equal(3, Team.Get.bag.ItemCount(RedDrug));
        Assert.Contains(100, ResMgr.gevent);
        Assert.True(ResMgr.manulCtrl);
        Assert.Equal("上清观", Kit.UI("SceneName(Clone)").GetComponentInChildren<Text>().text);
        // The level played no music: the login music stops and the game knows it.
        Assert.False(ResMgr.soundMgr.bgm.isPlaying);
        Assert.Equal(BGMData.ID.无, ResMgr.bgmID);
    }

    [Fact]
    public void TheFirstSaveOnANewInstallShowsAtOnceAndTheSystemPanelLoadsItInPlay()
    {
        Player p = Kit.Play(1);
        NewInstall();
        // Escape opens the main menu, and page 5 is the system page whose Save opens the record
        // panel in save mode.
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        Program.Click("MainSystemPanel/SysSet/Save");
        Assert.Equal("空", Info(3));
        Program.Click(Rows + "Item (3)/SaveButton");
        Program.Run(1);
        // The file is named after the slot index, and the row refreshes from it at once.
        Assert.True(File.Exists(Record.RecordPath + "/3.sav"));
        Assert.Contains("李朔　Lv.1", Info(3));
        Assert.Equal("<color=cyan>普通</color>", Txt("Title/Difficulty", Row(3)));
        Assert.True(Row(3).Find("Money").gameObject.activeSelf);
        Assert.NotNull(Row(3).Find("Image").GetComponent<Image>().sprite);
        Assert.False(Row(3).Find("LoadButton").gameObject.activeSelf);
        Program.Click("RecordPanel/CloseButton");
        Program.Run(1);

        // The hero is moved after saving, so the load must put it back at the origin, where Play
        // placed hero 0 (x = 2 × 0).
        p.myTr.position = new Vector3(9, 0, 9);
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        Program.Click("MainSystemPanel/SysSet/Load");
        Program.Click(Rows + "Item (3)/LoadButton");
        Program.Wait(2);
        // A destroyed Unity object tests false: the load replaced the old hero.
        Assert.False(p);
        Assert.Equal(1, Team.Get.MemberCount());
        Assert.Equal(Vector3.zero, ResMgr.curCtrlPlayer.myTr.position);
        Assert.Empty(ResMgr.escStack);
        Assert.False(ResMgr.mainIsOpen);
        Assert.True(ResMgr.manulCtrl);
    }

    [Fact]
    public void SavingOverAFilledSlotAsksAndOnlyCoverWritesIt()
    {
        Kit.Play(1);
        NewInstall();
        Level(null, Get(Money, 100));
        Program.Run(2);
        Program.Key("Q");
        Program.Click(Rows + "Item (0)/SaveButton");
        Level(null, Get(Money, 50));
        Program.Run(2);
        Program.Click(Rows + "Item (0)/SaveButton");
        // Saving over a filled slot opens a MenuBox, and child 1 is its cancel entry.
        Transform frame = Kit.UI("MenuBox(Clone)/Frame").transform;
        Assert.Equal("取消", Txt("Text", frame.GetChild(1)));
        PointerSim.Click(frame.GetChild(1).gameObject);
        Program.Run(1);
        // Cancel wrote nothing, so the slot view on disk still holds the first 100.
        Assert.Equal(100, Record.LoadView().m_Nodes[0].m_Money);
        Program.Click(Rows + "Item (0)/SaveButton");
        Program.Click("MenuBox/Frame/Menu 0");
        Program.Run(1);
        Assert.Null(Kit.UI("MenuBox(Clone)"));
        Assert.Equal("150", Txt("Money/Text", Row(0)));
        Assert.Equal(150, Record.LoadView().m_Nodes[0].m_Money);
    }

    [Fact]
    public void WhileTheEventsForbidSavingQAndTheSystemPanelShowTheTipInstead()
    {
        Kit.Play(1);
        // Setting this function event is what blocks saving, and clearing it below lifts the
        // block.
        Level(null, new RPG_EventSet { funEventID = InteEvent.禁止存档 });
        Program.Run(2);
        Program.Key("Q");
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
        Assert.Contains("禁止存档", Txt("CenterTipPanel(Clone)/Text"));
        Program.Key("Escape");
        Program.Click("MainStatusPanel/PageBts/Page5");
        Program.Click("MainSystemPanel/SysSet/Save");
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
        Assert.NotNull(Kit.UI("MainSystemPanel(Clone)"));
        Program.Key("Escape");
        Level(null, new RPG_EventClear { funEventID = InteEvent.禁止存档 });
        Program.Run(2);
        Program.Key("Q");
        Assert.NotNull(Kit.UI("RecordPanel(Clone)"));
    }

    [Fact]
    public void OnANewInstallTheLoadListShowsEmptySlotsAndAMissingSlotLoadsNothing()
    {
        Kit.ToLogin();
        NewInstall();
        Program.Click("LoginPanel/Load");
        Program.Wait(0.7f);
        Transform row = Row(0);
        Assert.Equal("000", Txt("Title", row));
        Assert.Equal("空", Info(0));
        Assert.False(row.Find("LoadButton").gameObject.activeSelf);
        Assert.False(row.Find("Money").gameObject.activeSelf);
        Assert.NotNull(Row(99));

        // Loading a slot with no file keeps the login scene and the open panel, and it does not
        // recreate the folder.
        Record.Load(0, null);
        Program.Wait(1);
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.NotNull(Kit.UI("RecordPanel(Clone)"));
        Assert.False(Directory.Exists(Record.RecordPath));
    }
}
