/*
 * Runs the game's PlayMaker actions inside FSMs built the way a level builds them, and checks
 * their effects on shared game state: ResMgr events and flags, Team.Get's bag, quests, portals and
 * recipes, the camera, the HUD and global FSM variables. Each test calls Kit.Boot, Kit.ToLogin or
 * Kit.Play, builds an FSM with Fsm and S, and steps it with Program.Run or Program.Wait. Events
 * sent with SendEvent take effect at once, without a frame in between. The recipe tests combine
 * bag input (UseFromBag) with a pharmacy FSM whose states check, take, lay out, recall and wait
 * for materials, then score or fail the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using static Kit;

// The game's PlayMaker actions run in FSMs as a level would hold them (issue 9), and the stand-in FSM
// running them (issue 3): levels' FSMs are built here, the recipe's own FSM ships in its prefab.
public class ActionTests
{
    /// <summary>
    /// These helpers make a variable reference by name only, and the action binds it to the FSM
    /// variable of that name when it runs.
    /// </summary>
    static FsmInt IntVar(string name) { return new FsmInt { Name = name }; }
    static FsmBool BoolVar(string name) { return new FsmBool { Name = name }; }
    static FsmFloat FloatVar(string name) { return new FsmFloat { Name = name }; }
    static FsmObject ObjVar(string name) { return new FsmObject { Name = name }; }
    static FsmGameObject GoVar(string name) { return new FsmGameObject { Name = name }; }
    /// <summary>
    /// The owner is taken from a GameObject variable looked up by name, such as the global
    /// g_CurPlayer or the pot stored in v_YaoGuan.
    /// </summary>
    static FsmOwnerDefault OnVar(string name) { return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = GoVar(name) }; }

    /// <summary>
    /// The gate carries its own event id, 777. Empty FsmOwnerDefaults stand for the FSM's owner,
    /// the gate. In Set, one event goes to map memory, two go to the saved events, the gate's id is
    /// read back into v_id, and the gate is registered as a transport trigger. Clear later drops
    /// the first two events but not 777.
    /// </summary>
    [Fact]
    public void EventsAreSetCheckedAndClearedByALevelFsm()
    {
        Kit.Boot();
        GameObject gate = new GameObject("Gate");
        gate.AddComponent<SP_Event>().m_Event = 777;
        PlayMakerFSM pm = Fsm(gate,
            S("Set", "FINISHED>Hold",
                new RPG_EventSet { funEventID = InteEvent.夜晚, setToMemory = true },
                new RPG_EventSet { eventID = 501 },
                new RPG_EventSet { selfSPEvent = true },
                new RPG_EventGet { gameObject = new FsmOwnerDefault(), eventVar = IntVar("v_id") },
                new RPG_RegTriggerTransportObject { gameObject = new FsmOwnerDefault() }),
            S("Hold", "GO>Check"),
            S("Check", "YES>Clear NO>Fail",
                new RPG_EventCheck { andEvents = new[] { (FsmInt)100, 501, IntVar("v_id") }, storeResult = BoolVar("v_all"), trueEvent = "YES", falseEvent = "NO" }),
            S("Clear", "FINISHED>Again", new RPG_EventClear { funEventID = InteEvent.夜晚, eventID = 501 }, new RPG_RemoveTriggerTransportObject { gameObject = new FsmOwnerDefault() }),
            S("Again", "YES>Fail NO>Done", new RPG_EventCheck { funEventID = InteEvent.夜晚, trueEvent = "YES", falseEvent = "NO" }),
            S("Fail", ""),
            S("Done", ""));
        Program.Run(1);
        Assert.Equal("Hold", pm.ActiveStateName);
        // 夜晚 went to the map's memory, the others to the saved events; the gate's own id was read back.
        Assert.Contains(100, ResMgr.mevent);
        Assert.DoesNotContain(100, ResMgr.gevent);
        Assert.Contains(501, ResMgr.gevent);
        Assert.Contains(777, ResMgr.gevent);
        Assert.Equal(777, pm.FsmVariables.GetFsmInt("v_id").Value);
        Assert.Contains(gate, ResMgr.triggerTransportObj);

        // A single SendEvent walks Check, Clear and Again to Done. Again finds 夜晚 cleared, so it
        // answers NO.
        pm.SendEvent("GO");
        Assert.Equal("Done", pm.ActiveStateName);
        Assert.True(pm.FsmVariables.GetFsmBool("v_all").Value);
        Assert.DoesNotContain(100, ResMgr.mevent);
        Assert.DoesNotContain(501, ResMgr.gevent);
        Assert.Contains(777, ResMgr.gevent);
        Assert.DoesNotContain(gate, ResMgr.triggerTransportObj);
    }

    /// <summary>
    /// Normal is picked at new game. Hard is above Normal, so the first check sends LESS. Normal
    /// equals Normal, so the second sends EQUAL. Easy is below Normal, so the third sends MORE. One
    /// run walks all three states to Done.
    /// </summary>
    [Fact]
    public void DifficultyChosenAtNewGameBranchesTheLevel()
    {
        Kit.ToLogin();
        Program.Click("LoginPanel/NewGame");
        Program.Wait(1);
        Program.Click("DCLevelPanel/Normal");
        Program.Wait(1);
        PlayMakerFSM pm = Fsm("Level",
            S("A", "LESS>B", new RPG_DCLevel { checkValue = DC.Hard, equal = "EQUAL", lessThan = "LESS", greaterThan = "MORE" }),
            S("B", "EQUAL>C", new RPG_DCLevel { checkValue = DC.Normal, equal = "EQUAL", lessThan = "LESS", greaterThan = "MORE" }),
            S("C", "MORE>Done", new RPG_DCLevel { checkValue = DC.Easy, equal = "EQUAL", lessThan = "LESS", greaterThan = "MORE" }),
            S("Done", ""));
        Program.Run(1);
        Assert.Equal("Done", pm.ActiveStateName);
    }

    [Fact]
    public void VisibilityIsWatchedEveryFrameUntilTheObjectShows()
    {
        // The door is active itself but sits under an inactive room, so it is not visible. With
        // everyFrame set, the action keeps checking and stores false until the room is shown, and
        // then fires SEEN within one run.
        Kit.Boot();
        GameObject room = new GameObject("Room");
        GameObject door = new GameObject("Door");
        door.transform.SetParent(room.transform);
        room.SetActive(false);
        PlayMakerFSM pm = Fsm("Level",
            S("Watch", "SEEN>Open", new RPG_GOIsVisable { gameObject = On(door), trueEvent = "SEEN", storeResult = BoolVar("v_seen"), everyFrame = true }),
            S("Open", ""));
        Program.Run(3);
        Assert.Equal("Watch", pm.ActiveStateName);
        Assert.False(pm.FsmVariables.GetFsmBool("v_seen").Value);
        room.SetActive(true);
        Program.Run(1);
        Assert.Equal("Open", pm.ActiveStateName);
        Assert.True(pm.FsmVariables.GetFsmBool("v_seen").Value);
    }

    [Fact]
    public void DebugLogWritesTheVariableAtItsLevel()
    {
        Kit.Boot();
        PlayMakerFSM pm = Fsm("Level", S("Log", "", new RPG_DebugLog { logLevel = LogLevel.Warning, outVar = new FsmVar { variableName = "v_hp" }, sendToUnityLog = true }));
        // The variables are set after the FSM is built but before its first run, so the log action
        // reads 42.
        pm.fsm.variables.intVariables = new[] { new FsmInt { Name = "v_hp", Value = 42 } };
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally block restores the console even if the run throws, so later tests do not
        // write into this buffer.
        try { Program.Run(1); }
        finally { Console.SetOut(console); }
        // The expected line is the log level, then the FSM's name, then the variable's value.
        Assert.Contains("[Warning] Level: 42", log.ToString());
    }

    /// <summary>
    /// Removing the waiting side quest both empties the wait list and counts one finished quest.
    /// </summary>
    [Fact]
    public void RemoveQuestCompletesTheQuest()
    {
        Kit.Boot();
        Quest quest = Team.Get.quest;
        quest.AddQuest(QuestType.支线, 15, "寻药", "替郎中寻来止血草。");
        Fsm("Level", S("Done", "", new RPG_RemoveQuest { type = QuestType.支线, id = 15 }));
        Program.Run(1);
        Assert.Empty(quest.wait);
        Assert.Equal(1, quest.finishCount);
    }

    /// <summary>
    /// Reg loops into itself on AGAIN, and the portal's location is changed before the second
    /// entry. A single node that still names 青石镇 shows the second registration was ignored. The
    /// stored points are paths from the scene root.
    /// </summary>
    [Fact]
    public void RegPortalUnlocksThePortalOnce()
    {
        Kit.Boot();
        GameObject portal = new GameObject("Portal");
        portal.AddComponent<SP_SceneName>().m_Location = "青石镇";
        GameObject role = new GameObject("RolePos"), cam = new GameObject("CamPos");
        role.transform.SetParent(portal.transform);
        cam.transform.SetParent(portal.transform);
        PlayMakerFSM pm = Fsm(portal, S("Reg", "AGAIN>Reg", new RPG_RegPortal { gameObject = new FsmOwnerDefault(), rolePos = Go(role), camPos = Go(cam), eventID = 7 }));
        Program.Run(1);
        portal.GetComponent<SP_SceneName>().m_Location = "别处";
        pm.SendEvent("AGAIN");
        Portal.Node node = Assert.Single(Team.Get.portal.GetData());
        Assert.Equal(7, node.eventID);
        Assert.Equal(SceneManager.GetActiveScene().name, node.scenePath);
        Assert.Equal("Portal/RolePos", node.rolePos);
        Assert.Equal("Portal/CamPos", node.camPos);
        Assert.Equal("青石镇", node.sceneName);
    }

    static bool Tipped(string part)
    {
        // This scans every tip in the scene and looks for the part inside its Text child's string.
        foreach (UIF_Tip tip in UnityEngine.Object.FindObjectsOfType<UIF_Tip>())
            if (Txt("Text", tip).Contains(part)) return true;
        return false;
    }

    /// <summary>
    /// Joining sets the new hero to level 5, with max HP taken from the attribute table for player
    /// 2 at that level. The join tip is shown and control stays with the first hero.
    /// </summary>
    [Fact]
    public void APlayerJoinsAtTheLevelGivenUnderItsStoryName()
    {
        Player lishuo = Kit.Play(1);
        GameObject yg = UnityEngine.Object.Instantiate(ResMgr.QueryPlayerShow(2));
        FsmVariables.GlobalVariables.GetFsmGameObject("g_YouGuang");
        Fsm("Level", S("Join", "", new RPG_PlayerJoin { gameObject = Go(yg), storeObject = GoVar("g_YouGuang"), playerLevel = 5 }));
        Program.Run(1);
        Player youguang = yg.GetComponent<Player>();
        Assert.True(Team.Get.IsInBattle(youguang));
        Assert.Equal(5, youguang.m_CurAttr.level);
        Assert.Equal(CsvMgr.QueryFtAttr(2, 5).m_HP, youguang.m_CurAttr.maxHp);
        // The variable it was stored in names the hero in the story: published as that global.
        Assert.Equal("g_YouGuang", youguang.storyVar);
        Assert.Same(yg, BaseFun.GetGlobalGameObject("g_YouGuang"));
        Assert.True(Tipped("加入队伍"));
        Assert.Same(lishuo, ResMgr.curCtrlPlayer);
    }

    [Fact]
    public void GetControlShowsTheHudAndPutsTheCameraAtTheOffset()
    {
        Player hero = Kit.Play(1);
        // Control is taken away first, and a second of waiting lets the hand-over settle, so the
        // action has something to restore.
        Team.Get.OnLeaveCtrl(true, true, 0);
        Program.Wait(1);
        Assert.False(ResMgr.manulCtrl);
        PlayMakerFSM pm = Fsm("Level", S("Control", "", new RPG_GetControl { camOffset = new FsmVector3 { Name = "v_camOffset" }, duration = 0 }));
        // The camera offset is given through a named variable, (0,6,-8). A duration of 0 places
        // the camera there on the first run, behind and above the hero.
        pm.fsm.variables.vector3Variables = new[] { new FsmVector3 { Name = "v_camOffset", Value = new Vector3(0, 6, -8) } };
        Program.Run(1);
        Assert.True(ResMgr.manulCtrl);
        Assert.True(ResMgr.UI_JoyStick.gameObject.activeSelf);
        Assert.True(ResMgr.UI_Skill.gameObject.activeSelf);
        Assert.True(ResMgr.UI_Role.gameObject.activeSelf);
        Assert.Equal(hero.transform.position + new Vector3(0, 6, -8), ResMgr.curCam.transform.position);
    }

    [Fact]
    public void RefrashVarPublishesTheHeroesAndTheCameraAgain()
    {
        Kit.Play(1, 2);
        // The three globals are emptied, so only the action can fill them again. v_hero1 must come
        // back as player 2.
        foreach (string g in new[] { "g_CurPlayer", "g_MainCam", "v_hero1" })
            FsmVariables.GlobalVariables.GetFsmGameObject(g).Value = null;
        Fsm("Level", S("Refrash", "", new RPG_RefrashVar()));
        Program.Run(1);
        Assert.Same(ResMgr.curCtrlPlayer.gameObject, BaseFun.GetGlobalGameObject("g_CurPlayer"));
        Assert.Same(ResMgr.curCam.gameObject, BaseFun.GetGlobalGameObject("g_MainCam"));
        Assert.Same(Team.Get.QueryPlayer(2).gameObject, BaseFun.GetGlobalGameObject("v_hero1"));
    }

    /// <summary>
    /// finishDelay holds the state for 1 second after giving the items. After the first run plus
    /// 0.8 seconds it is still in Give; 0.4 seconds later, past the delay, it is in Done.
    /// </summary>
    [Fact]
    public void GetItemFillsTheBagShowsTheTipAndHoldsTheState()
    {
        Kit.Play(1);
        PlayMakerFSM pm = Fsm("Level",
            S("Give", "FINISHED>Done", new RPG_GetItem { item = ResMgr.QueryItem(RedDrug), num = 3, finishDelay = 1 }),
            S("Done", ""));
        Program.Run(1);
        Assert.Equal(3, Team.Get.bag.ItemCount(RedDrug));
        Assert.True(Tipped("获得 "));
        Program.Wait(0.8f);
        Assert.Equal("Give", pm.ActiveStateName);
        Program.Wait(0.4f);
        Assert.Equal("Done", pm.ActiveStateName);
    }

    [Fact]
    public void GetSkillTeachesTheHeroAndPutsItInItsSlot()
    {
        Player hero = Kit.Play(1);
        // Skill 103 is taught into the hero's second skill slot, and a tip names it.
        SkillNode skill = ResMgr.QuerySkill(103);
        Assert.False(hero.m_Skill.Exist(103));
        Fsm("Level", S("Teach", "", new RPG_GetSkill { gameObject = Go(hero.gameObject), skill = skill }));
        Program.Run(1);
        Assert.True(hero.m_Skill.Exist(103));
        Assert.Same(skill, hero.m_Skill.skill2);
        Assert.True(Tipped("掌握 "));
    }

    [Fact]
    public void ReliveObjectRaisesTheListedDead()
    {
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(30, 0, 0));
        // Killed with false, the wolf is hidden at once. Relive shows it again, alive, with its AI
        // running.
        wolf.KillMySelf(false);
        Assert.False(wolf.gameObject.activeSelf);
        Fsm("Level", S("Relive", "", new RPG_ReliveObject { m_Target = new[] { Go(wolf.gameObject) } }));
        Program.Run(1);
        Assert.True(wolf.gameObject.activeSelf);
        Assert.False(wolf.IsDead());
        Assert.True(wolf.aiFsm.enabled);

        // Killed in sight, its AI goes to "Dead"; cleared and raised near the hero, it starts over and bites.
        wolf.KillMySelf(true);
        Assert.Equal("Dead", wolf.aiFsm.ActiveStateName);
        wolf.transform.position = new Vector3(0, 0, 3);
        Fsm("Level", S("Clear", "FINISHED>Relive", new RPG_ClsBody { tag = "Monster" }),
            S("Relive", "", new RPG_ReliveObject { m_Target = new[] { Go(wolf.gameObject) } }));
        Program.Wait(3);
        Assert.True(hero.curHP < hero.maxHP);
    }

    [Fact]
    public void ClsBodyHidesTheDeadOfATagAndStopsTheirAI()
    {
        Kit.Play(1);
        Monster dead = Wolf(new Vector3(30, 0, 0)), alive = Wolf(new Vector3(-30, 0, 0));
        // Killed with true, the wolf stays active after a run. Only ClsBody hides it.
        dead.KillMySelf(true);
        Program.Run(1);
        Assert.True(dead.gameObject.activeSelf);
        Fsm("Level", S("Clear", "", new RPG_ClsBody { tag = "Monster" }));
        Program.Run(1);
        Assert.False(dead.gameObject.activeSelf);
        Assert.True(alive.gameObject.activeSelf);
        // Besides hiding the tagged dead, ClsBody switches off the monster AI flag and leaves the
        // NPC one on; the living wolf stays shown.
        Assert.False(ResMgr.monAI);
        Assert.True(ResMgr.npcAI);
    }

    [Fact]
    public void CheckVelocityFiresOnceTheHeroComesToRest()
    {
        Kit.Play(1);
        // Wait holds the FSM until the hero is already moving, so the rest check begins on a
        // running hero. Five runs with W held must not fire. After W is released, three runs let
        // the speed drop below 0.1.
        PlayMakerFSM pm = Fsm("Level",
            S("Wait", "WATCH>Watch"),
            S("Watch", "STILL>Still", new RPG_CheckVelocity { gameObject = OnVar("g_CurPlayer"), checkType = RPG_CheckVelocity.Type.rest, restRef = 0.1f, trueEvent = "STILL" }),
            S("Still", ""));
        Input.SetKey(KeyCode.W, true);
        Program.Run(3);
        pm.SendEvent("WATCH");
        Program.Run(5);
        Assert.Equal("Watch", pm.ActiveStateName);
        Input.SetKey(KeyCode.W, false);
        Program.Run(3);
        Assert.Equal("Still", pm.ActiveStateName);
    }

    [Fact]
    public void InASafeAreaTheAttackKeyInteractsInsteadOfAttacking()
    {
        // The box sits 1.5 away and the wolf 2 away. Once in a safe area, K must open the box's
        // FSM. No skill starts and the wolf keeps full HP.
        Player hero = Kit.Play(1);
        Monster wolf = Wolf(new Vector3(0, 0, 2));
        GameObject box = Place("Props/Box", new Vector3(-1.5f, 0, 0));
        Fsm("Level", S("Enter", "", new RPG_EnterSafeArea()));
        Program.Run(1);
        Assert.True(Team.Get.insafearea);
        Program.Key("K");
        Assert.Equal("Opened", box.GetComponent<PlayMakerFSM>().ActiveStateName);
        Assert.Null(hero.curSkill);
        Assert.Equal(wolf.maxHP, wolf.curHP);
    }

    // The player opens the bag (E), clicks the recipe and picks 使用 in its menu, then closes the bag.
    static void UseFromBag(string name)
    {
        // E opens the bag; the item is then chosen from BagList with its 使用 entry.
        Program.Key("E");
        Pick(BagList, name, "使用");
        Program.Click("MainBagPanel/CloseButton");
    }

    /// <summary>
    /// The arguments are id and count pairs. An odd count of arguments runs past the end of the
    /// array.
    /// </summary>
    static void Give(params int[] idNums)
    {
        for (int i = 0; i < idNums.Length; i += 2)
            Team.Get.bag.Insert(idNums[i], idNums[i + 1], Bag.Resean.返包);
    }

    /// <summary>
    /// Without the fuel 木炭, the recipe's own FSM stops in Lack, names the missing item and user,
    /// and takes nothing. Once 木炭 is given, the craft makes one 红药 from the three materials.
    /// </summary>
    [Fact]
    public void ARecipeUsedAwayFromThePharmacyCraftsAtItsBestScore()
    {
        Player hero = Kit.Play(1);
        Bag bag = Team.Get.bag;
        Give(Recipe, 1, Herb, 1, DangGui, 1, FengMi, 1);
        // No fuel: the recipe's own FSM stops there and nothing is consumed.
        UseFromBag("金创药方");
        PlayMakerFSM fsm = GameObject.Find("YaoFangFsm(Clone)").GetComponent<PlayMakerFSM>();
        Assert.Equal("Lack", fsm.ActiveStateName);
        Assert.Same(ResMgr.QueryItem(MuTan), fsm.FsmVariables.GetFsmObject("v_Lack").Value);
        Assert.Same(hero.gameObject, fsm.FsmVariables.GetFsmGameObject("v_User").Value);
        Assert.Equal(1, bag.ItemCount(Herb));

        Give(MuTan, 1);
        UseFromBag("金创药方");
        Assert.Equal(1, bag.ItemCount(RedDrug));
        Assert.Equal(0, bag.ItemCount(Herb) + bag.ItemCount(DangGui) + bag.ItemCount(FengMi));
        // Fuel is needed but not burnt; the recipe is kept.
        Assert.Equal(1, bag.ItemCount(MuTan));
        Assert.Equal(1, bag.ItemCount(Recipe));
    }

    // The pharmacy's pot waits for one group of the recipe's materials.
    static RPG_FormulaWaitMat Wait(RPG_FormulaWaitMat.matType group)
    {
        // The owner is the pot panel stored in v_YaoGuan, and the recipe comes from v_Formula.
        return new RPG_FormulaWaitMat { gameObject = OnVar("v_YaoGuan"), formula = ObjVar("v_Formula"), waitforMat = group };
    }

    /// <summary>
    /// 回春散方 lays three materials, one per plate in the next test, while this scene has a single
    /// plate. Laying them at 0.1-second steps must end in SHORT within 0.5 seconds.
    /// </summary>
    [Fact]
    public void ARecipeWithMoreMaterialsThanPlatesTakesTheFalseBranch()
    {
        Kit.Boot();
        GameObject plates = new GameObject("PanZi"), plate = new GameObject("PanZi (0)");
        plate.transform.SetParent(plates.transform);
        new GameObject("BP_Top").transform.SetParent(plate.transform, false);
        PlayMakerFSM pm = Fsm("YaoLu",
            S("Stoke", "LAID>Laid SHORT>Short", new RPG_FormulaStoke { formula = new FsmObject { Value = ResMgr.QueryItem(HuiChunFang) },
                zhiyaoPanel = Go(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Panels/ZhiYaoPanel"))), panziParent = Go(plates), interval = 0.1f, trueEvent = "LAID", falseEvent = "SHORT" }),
            S("Laid", ""), S("Short", ""));
        Program.Wait(0.5f);
        Assert.Equal("Short", pm.ActiveStateName);
    }

    [Fact]
    public void ThePharmacyLaysThePlatesAndTheHeroFillsThePot()
    {
        Player hero = Kit.Play(1);
        Bag bag = Team.Get.bag;
        // 当归 is given twice because the main-drug step below takes two of it before moving on.
        Give(HuiChunFang, 1, DangGui, 2, GanCao, 1, FengMi, 1, MuTan, 1);
        // The pharmacy level: three plates, and its FSM published as g_ZhiYaoFsm.
        GameObject plates = new GameObject("PanZi");
        for (int i = 0; i < 3; i++)
        {
            GameObject plate = new GameObject("PanZi (" + i + ")");
            plate.transform.SetParent(plates.transform);
            plate.transform.position = new Vector3(i * 2 - 2, 0, 3);
            new GameObject("BP_Top").transform.SetParent(plate.transform, false);
            plate.SetActive(false);
        }
        FsmObject formula = ObjVar("v_Formula");
        FsmFloat score = FloatVar("v_Score");
        GameObject lu = new GameObject("YaoLu");
        PlayMakerFSM pm = Fsm(lu,
            S("Enter", "FINISHED>Idle",
                new RPG_EventSet { eventID = EventType.Repice },
                new RPG_CreatePanel { linkObject = new FsmOwnerDefault(), prefab = Go(Resources.Load<GameObject>("Panels/ZhiYaoPanel")), storeObject = GoVar("v_ZhiYao") },
                new RPG_CreatePanel { linkObject = new FsmOwnerDefault(), prefab = Go(Resources.Load<GameObject>("Panels/YaoGuanPanel")), storeObject = GoVar("v_YaoGuan"), initActive = false }),
            S("Idle", "PLAYER_FORMULA>Check"),
            S("Check", "OK>Remove LACK>Idle", new RPG_FormulaCheck { formula = formula, trueEvent = "OK", falseEvent = "LACK", failObject = ObjVar("v_Lack") }),
            S("Remove", "FINISHED>Stoke", new RPG_FormulaRemove { formula = formula }),
            S("Stoke", "LAID>Recall", new RPG_FormulaStoke { formula = formula, zhiyaoPanel = GoVar("v_ZhiYao"), panziParent = Go(plates), interval = 0.5f, trueEvent = "LAID" }),
            S("Recall", "FINISHED>Main", new RPG_FormulaRecall { gameObject = OnVar("g_CurPlayer"), formula = formula, zhiyaoPanel = GoVar("v_ZhiYao"), interval = 0.5f }),
            S("Main", "PLAYER_TAKEMAT>Aux PLAYER_BLAST>Fail", Wait(RPG_FormulaWaitMat.matType.主药)),
            S("Aux", "PLAYER_TAKEMAT>Guide PLAYER_BLAST>Fail", Wait(RPG_FormulaWaitMat.matType.辅药)),
            S("Guide", "PLAYER_TAKEMAT>Score PLAYER_BLAST>Fail", Wait(RPG_FormulaWaitMat.matType.药引)),
            S("Score", "FINISHED>Success", new RPG_FormulaScore { zhiyaoPanel = GoVar("v_ZhiYao"), zhiyaoScore = score }),
            S("Success", "FINISHED>Idle",
                new RPG_FormulaSuccess { formula = formula, score = score },
                new RPG_FormulaAdept { formula = formula, score = score },
                new RPG_FormulaGetScore { formula = formula, score = FloatVar("v_Best") },
                new RPG_GetTeamAttr { attrType = Team.TeamAttrType.炼丹制药, attrValue = FloatVar("v_DanYao") }),
            S("Fail", "FINISHED>Idle", new RPG_FormulaFail { formula = formula }));
        // v_Score is preset to 96. The panel text, the saved best score and v_Best are all
        // expected to show 96 later.
        pm.fsm.variables.floatVariables = new[] { new FsmFloat { Name = "v_Score", Value = 96 } };
        Program.Run(1);
        // The FSM is published as g_ZhiYaoFsm after its first run. With it set, using a recipe
        // from the bag sends the recipe here instead of crafting at once, as in the test above.
        BaseFun.SetGlobalGameObject("g_ZhiYaoFsm", lu);
        GameObject pot = pm.FsmVariables.GetFsmGameObject("v_YaoGuan").Value;
        GameObject zhiyao = pm.FsmVariables.GetFsmGameObject("v_ZhiYao").Value;
        Assert.False(pot.activeSelf);
        // The hero's hand: puts the chosen material into the pot.
        PlayMakerFSM hand = Fsm("Hand", S("Idle", "PUT>Put"), S("Put", "FINISHED>Idle", new RPG_FormulaJoin { YaoGuanZiPanel = Go(pot), item = ObjVar("v_Mat") }));
        // put sets the material variable, sends PUT and runs two steps, so the join and the pot's
        // reply both take effect.
        Action<int> put = id => { hand.FsmVariables.GetFsmObject("v_Mat").Value = ResMgr.QueryItem(id); hand.SendEvent("PUT"); Program.Run(2); };
        Program.Run(1);

        UseFromBag("回春散方");
        // Using the recipe from the bag runs Check and Remove within the same steps. All the
        // materials are taken, while the fuel stays.
        Assert.Equal("Stoke", pm.ActiveStateName);
        Assert.Equal(0, bag.ItemCount(DangGui) + bag.ItemCount(GanCao) + bag.ItemCount(FengMi));
        Assert.Equal(1, bag.ItemCount(MuTan));
        // Three plates laid at 0.5-second steps take about 1.5 seconds, so 1.6 seconds reaches the
        // Recall state.
        Program.Wait(1.6f);
        // Each plate shows what lies on it; the hero then recalls them one by one.
        List<string> labels = new List<string>();
        foreach (UIF_YaoCai yc in ResMgr.SceneUIRoot.GetComponentsInChildren<UIF_YaoCai>())
            labels.Add(yc.GetComponentInChildren<UnityEngine.UI.Text>().text);
        labels.Sort();
        Assert.Equal(new[] { "当归片", "甘草末", "蜜水" }, labels.ToArray());
        for (int i = 0; i < 3; i++)
            Assert.True(plates.transform.GetChild(i).gameObject.activeSelf);
        Assert.Equal("Recall", pm.ActiveStateName);
        UIF_Bubble bubble = ResMgr.SceneUIRoot.GetComponentInChildren<UIF_Bubble>();
        Assert.Equal(ResMgr.QueryItem(DangGui).Name, bubble.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Vector3 toPlate = zhiyao.GetComponent<UIF_ZhiYao>().QueryPanZiByMat((ItemMaterialData)ResMgr.QueryItem(DangGui)).transform.position - hero.transform.position;
        toPlate.y = 0;
        // During recall, the bubble shows the first material's name and the hero turns to face its
        // plate to within 1 degree.
        Assert.True(Vector3.Angle(hero.transform.forward, toPlate) < 1);
        Program.Wait(1.5f);
        Assert.False(bubble);
        Assert.Equal("Main", pm.ActiveStateName);
        Assert.True(pot.activeSelf);

        // One 当归 is not yet the main drug, so the pot stays in Main until the second.
        put(DangGui);
        Assert.Equal("Main", pm.ActiveStateName);
        put(DangGui);
        put(GanCao);
        put(FengMi);
        Assert.Equal("Idle", pm.ActiveStateName);
        Assert.Equal("96", Txt("Score", zhiyao.transform));
        Assert.Equal(2, bag.ItemCount(RedDrug));
        // The materials in the right order score 96 and give two 红药 and one antidote. They also
        // record 96 as the best score and raise the team's 炼丹制药 to 2.
        Assert.Equal(1, bag.ItemCount(Antidote));
        Assert.Equal(96, Team.Get.tupu.QueryScore(HuiChunFang));
        Assert.Equal(96, pm.FsmVariables.GetFsmFloat("v_Best").Value);
        Assert.Equal(2, pm.FsmVariables.GetFsmFloat("v_DanYao").Value);

        // 金创药方 past its main and auxiliary drugs; a wrong guide blasts the pot: the failure product instead.
        Give(Recipe, 1, Herb, 1, DangGui, 1, FengMi, 1);
        UseFromBag("金创药方");
        // Laying and recalling take about 3 seconds before the pot waits for the main drug.
        Program.Wait(3.2f);
        Assert.Equal("Main", pm.ActiveStateName);
        put(Herb);
        put(DangGui);
        Assert.Equal("Guide", pm.ActiveStateName);
        // 甘草 is not this recipe's guide, so the pot blasts. Fail then gives the failure product,
        // and no new 红药 is made.
        put(GanCao);
        Assert.Equal("Idle", pm.ActiveStateName);
        Assert.Equal(1, bag.ItemCount(YaoZha));
        Assert.Equal(2, bag.ItemCount(RedDrug));
    }
}
