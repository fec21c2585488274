/*
 * Checks the short-lived overlays: tips, talk boxes, message boxes, menu boxes, the curtain and
 * the HUD. Each is triggered either by calling ResMgr or Team directly, or by building a PlayMaker
 * level from RPG_ actions with Kit.Level, then stepping time with Program. A level's
 * ActiveStateName moving from "Run" to "Done" shows when its actions finished. Prefab loads a
 * panel prefab from Resources/Panels, Active reads a child's activeSelf, and destroyed panels are
 * detected through Unity's bool conversion of the object.
 */
using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Kit;

public class OverlayTests
{
    /// <summary>
    /// Resources.Load returns null when no prefab of that name exists under Panels.
    /// </summary>
    static GameObject Prefab(string name) { return Resources.Load<GameObject>("Panels/" + name); }
    static bool Active(GameObject root, string path) { return root.transform.Find(path).gameObject.activeSelf; }

    [Fact]
    public void CenterTipShowsFramedOrOnBlackAndLeavesAfterItsTimeInRealTime()
    {
        Kit.ToLogin();
        // With timeScale at 0, the 2 s tip is still there at 2.3 s and gone by 2.8 s, so it is
        // timed in unscaled time.
        Time.timeScale = 0;
        UIF_Tip tip = ResMgr.ShowCenterTip("获得『铜钱』x5", 2f);
        Assert.Equal("获得『铜钱』x5", Txt("Text", tip));
        // A plain tip shows the BGImage frame with the root Image off. The rolled tip below is the
        // other way round.
        Assert.True(Active(tip.gameObject, "BGImage") && !tip.GetComponent<Image>().enabled);
        Program.Wait(2.3f);
        Assert.True(tip);
        Program.Wait(0.5f);
        Assert.False(tip);

        // Rolled out on black without the frame: the text grows, then stays once the roll is done.
        UIF_Tip roll = ResMgr.RollCenterTip("第一章　风起", 1f, 0f, false, true);
        Program.Wait(0.5f);
        Assert.True(!Active(roll.gameObject, "BGImage") && roll.GetComponent<Image>().enabled);
        Assert.NotEqual("第一章　风起", Txt("Text", roll));
        Program.Wait(1f);
        Assert.Equal("第一章　风起", Txt("Text", roll));
        Program.Wait(5f);
        Assert.True(roll);
    }

    [Fact]
    public void PickingUpAnItemRollsItsNameUpAndFadesIt()
    {
        Kit.ToLogin();
        // Picking up 30 Money shows a RollTip reading 铜钱x30, which is still there at 0.3 s and
        // gone by 1 s.
        Singleton<Team>.Get.bag.Insert(Money, 30, Bag.Resean.拾取);
        GameObject tip = Kit.UI("RollTip(Clone)");
        Assert.Equal("铜钱x30", Txt("Name", tip.transform));
        Program.Wait(0.3f);
        Assert.True(tip);
        Program.Wait(0.7f);
        Assert.False(tip);
    }

    [Fact]
    public void TeamAndComboAttributeChangesRollUpAsIncreaseOrDecrease()
    {
        Kit.ToLogin();
        // A rise shows in the Increase child and a fall in Decrease. The label shows 善良 for the 仁慈
        // attribute.
        Singleton<Team>.Get.ModifyTeamAttr(Team.TeamAttrType.仁慈, 2);
        GameObject up = Kit.UI("AttrRollTip(Clone)");
        Assert.True(Active(up, "Increase") && !Active(up, "Decrease"));
        Assert.Equal("善良<size=24>+2</size>", Txt("Increase", up.transform));
        // Renaming the first tip makes the next Kit.UI lookup find the second tip rather than the
        // first.
        up.name = "Seen";
        Singleton<Team>.Get.ModifyTeamAttr(Team.TeamAttrType.勇气, -1);
        GameObject down = Kit.UI("AttrRollTip(Clone)");
        Assert.True(Active(down, "Decrease"));
        Assert.Equal("勇气<size=24>-1</size>", Txt("Decrease", down.transform));
        Program.Wait(2.1f);
        Assert.False(up || down);
    }

    [Fact]
    public void GuidePromptsEachKeyInTurnHoldingTheSkillKeysThenFinishes()
    {
        Player hero = Kit.Play(1);
        // The keys are prompted in order: K pressed before W does not advance. Setting interrInput
        // holds the skill keys until the guide ends.
        PlayMakerFSM level = Level("GUIDED", new RPG_Guide { prefab = Go(Prefab("GuidePanel")),
            keys = new[] { UIF_Guide.Key.W, UIF_Guide.Key.K }, interrInput = true, finishEvent = "GUIDED" });
        Program.Run(2);
        GameObject guide = Kit.UI("GuidePanel(Clone)");
        Assert.True(Active(guide, "KeyW") && !Active(guide, "KeyK"));
        Program.Key("K");
        Assert.True(Active(guide, "KeyW"));
        Program.Key("W");
        Assert.True(!Active(guide, "KeyW") && Active(guide, "KeyK"));
        Assert.Equal("Run", level.ActiveStateName);
        Program.Key("K");
        Assert.Equal("Done", level.ActiveStateName);
        Assert.False(guide);
        // The skill keys were held while the guide ran (no attack), and are free again.
        Assert.Equal(AState.Idle, hero.astate);
        Program.Key("K");
        Assert.NotEqual(AState.Idle, hero.astate);
    }

    [Fact]
    public void ComboCounterShowsFromTheSecondHitAndFadesAfterAPause()
    {
        Kit.ToLogin();
        Combo combo = Singleton<Team>.Get.m_Combo;
        // The panel stays hidden after one hit and shows from the second. A hit 1 s after the
        // third keeps the combo going. The panel is still up 1 s after that hit and hidden after 2
        // s, yet m_MaxCombo keeps 4 after the counter restarts.
        combo.Attack();
        Assert.Null(Kit.UI("ComboPanel(Clone)"));
        combo.Attack();
        combo.Attack();
        GameObject panel = Kit.UI("ComboPanel(Clone)");
        Assert.Equal("3", Txt("Num", panel.transform));
        Program.Wait(1f);
        combo.Attack();
        Program.Wait(1f);
        Assert.True(panel.activeSelf);
        Program.Wait(1f);
        Assert.False(panel.activeSelf);
        // The pause ended the combo: it counts again from 1.
        combo.Attack();
        combo.Attack();
        Assert.True(panel.activeSelf);
        Assert.Equal("2", Txt("Num", panel.transform));
        Assert.Equal(4, Singleton<Team>.Get.m_MaxCombo);
    }

    [Fact]
    public void FaceShowsAboveTheActorForItsTime()
    {
        // A hero carries its own face, hidden until an emote; a plain object gets one under BP_Top.
        Player hero = Kit.Play(1);
        Renderer own = hero.face.GetComponent<Renderer>();
        Assert.False(own.enabled);
        GameObject npc = new GameObject("Npc");
        Material angry = new Material { name = "Angry" };
        FsmGameObject store = new FsmGameObject();
        PlayMakerFSM level = Level(null,
            new RPG_Face { actorObject = Kit.On(hero.gameObject), faceMat = new FsmMaterial { Value = angry }, duration = 1f },
            new RPG_Face { actorObject = Kit.On(npc), duration = 2f, storeObject = store });
        // The level is done within one Run, without waiting out the durations. The hero's face
        // shows with the given material, and the npc gets a FacePlane under BP_Top, which is
        // written to storeObject. Each face then hides after its own duration of 1 s or 2 s.
        Program.Run(1);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.True(own.enabled);
        Assert.Same(angry, own.sharedMaterial);
        Renderer r = npc.transform.Find("BP_Top/FacePlane(Clone)").GetComponent<Renderer>();
        Assert.Same(r.gameObject, store.Value);
        Program.Wait(1.1f);
        Assert.True(!own.enabled && r.enabled);
        Program.Wait(1f);
        Assert.False(r.enabled);
    }


    [Fact]
    public void TalkRollsTheLineOutThenKOrAClickShowsAllAndCallsBack()
    {
        Kit.ToLogin();
        int said = 0;
        UIF_Talk talk = ResMgr.UI_TalkLeftTop;
        // With a head sprite the Head frame is used and the head is turned 180° about y. A K press
        // during the roll completes the line without calling back. The key icon appears about 0.7
        // s later, and the next K calls back once.
        talk.Show("李朔", "此地不宜久留，快走！", new Sprite(), true, () => said++, -1, true);
        Program.Run(3);
        GameObject p = talk.gameObject;
        Assert.True(Active(p, "Head") && !Active(p, "NoHead"));
        Assert.Equal("李朔", Txt("Head/Name", p.transform));
        Assert.Equal(180f, p.transform.Find("Head/Head").localEulerAngles.y, 1);
        TextEffectBase te = p.transform.Find("Head/Info").GetComponent<TextEffectBase>();
        Assert.True(te.isPlaying);
        Program.Key("K");
        Assert.Equal("此地不宜久留，快走！", Txt("Head/Info", p.transform));
        Assert.Equal(0, said);
        Assert.False(Active(p, "Head/Info/KeyIcon"));
        Program.Wait(0.7f);
        Assert.True(Active(p, "Head/Info/KeyIcon"));
        Program.Key("K");
        Assert.Equal(1, said);

        // No head image: the plain frame; a click once the line is out calls back.
        UIF_Talk other = ResMgr.UI_TalkRightBottom;
        // With a null sprite the NoHead frame is used. A mouse press and release after the line is
        // out runs this callback, taking said from 1 to 11.
        other.Show("幽光", "嗯。", null, false, () => said += 10, 0.1f, false);
        Program.Wait(0.3f);
        Assert.True(Active(other.gameObject, "NoHead") && !Active(other.gameObject, "Head"));
        Assert.Equal("幽光", Txt("NoHead/Name", other));
        Assert.Equal("嗯。", Txt("NoHead/Info", other));
        Input.SetMouseButton(0, true);
        Program.Run(1);
        Input.SetMouseButton(0, false);
        Program.Run(1);
        Assert.Equal(11, said);
    }

    [Fact]
    public void MessageAndConfirmBoxesCreatedByALevelCloseOnTheirButtons()
    {
        Kit.ToLogin();
        FsmGameObject msg = new FsmGameObject(), confirm = new FsmGameObject();
        // RPG_CreatePanel writes the created instance to storeObject, which is how the test
        // reaches each box through Value.
        Level(null, new RPG_CreatePanel { prefab = Go(Prefab("MessageBox")), storeObject = msg },
            new RPG_CreatePanel { prefab = Go(Prefab("ConfirmBox")), storeObject = confirm });
        Program.Run(1);
        string ran = "";
        msg.Value.GetComponent<UIF_MessageBox>().ShowMessage("确定要离开吗？", MB_Style.MB_OKCancel, () => ran += "ok;");
        Assert.Equal("确定要离开吗？", Txt("Info", msg.Value.transform));
        Assert.Equal("确定", Txt("OK/Text", msg.Value.transform));
        // OK runs the callback and destroys the box.
        Program.Click("MessageBox/OK");
        Assert.Equal("ok;", ran);
        Assert.False(msg.Value);

        confirm.Value.GetComponent<UIF_ConfirmBox>().Show("买", "算了", () => ran += "buy;", () => ran += "no;");
        Assert.Equal("算了", Txt("Cancel/Text", confirm.Value.transform));
        // FrmButton acts as cancel: it runs only the second callback, giving "ok;no;", and
        // destroys the box.
        Program.Click("ConfirmBox/FrmButton");
        Assert.Equal("ok;no;", ran);
        Assert.False(confirm.Value);
    }

    [Fact]
    public void SkipButtonSendsPlayerSkipToTheLevelThatCreatedIt()
    {
        // With the HUD up and a menu under the skip panel, one Esc skips and leaves the menu's entry.
        Kit.Play(1);
        // A menu box with one null action only puts an entry on escStack under the skip panel.
        ResMgr.MenuBox(new[] { "取消" }, new System.Action[] { null });
        GameObject menu = ResMgr.escStack.Peek();
        FsmGameObject store = new FsmGameObject();
        PlayMakerFSM level = Level("PLAYER_SKIP", new RPG_CreatePanel { prefab = Go(Prefab("SkipPanel")), storeObject = store }, new Wait { time = 60 });
        Program.Run(2);
        Assert.Equal("Run", level.ActiveStateName);
        Assert.Same(store.Value, Kit.UI("SkipPanel(Clone)"));
        // The skip panel is pushed on top of escStack, so Escape reaches it before the menu.
        Assert.Same(store.Value, ResMgr.escStack.Peek());
        Program.Key("Escape");
        Assert.Equal("Done", level.ActiveStateName);
        Assert.Equal(new[] { menu }, ResMgr.escStack);
        // A second press on the still open panel leaves the menu's entry too.
        Program.Click("SkipPanel/SkipBtn");
        Assert.Equal(new[] { menu }, ResMgr.escStack);
        // Skipping leaves the panel open, so the test destroys it before the next level.
        UnityEngine.Object.Destroy(store.Value);

        // Without storeObject, the skip button alone still sends PLAYER_SKIP and ends the level.
        PlayMakerFSM again = Level("PLAYER_SKIP", new RPG_CreatePanel { prefab = Go(Prefab("SkipPanel")) }, new Wait { time = 60 });
        Program.Run(2);
        Program.Click("SkipPanel/SkipBtn");
        Assert.Equal("Done", again.ActiveStateName);
    }

    [Fact]
    public void CurtainActionsCoverAndUncoverTheSceneAndWaitForTheFade()
    {
        Kit.ToLogin();
        UIF_Curtain curtain = ResMgr.UI_Cartain;
        Image image = curtain.GetComponent<Image>();
        // 覆盖全部 moves the curtain to the last sibling of UIRoot, above all UI. Because isFinishImm
        // is false, the action waits for the fade: it is still "Run" halfway, with alpha around
        // 0.5, and "Done" at 1.1 s.
        PlayMakerFSM open = Level(null, new RPG_OpenCurtain {
            overType = RPG_OpenCurtain.Type.覆盖全部, toColor = Color.white, duration = 1f, isFinishImm = false });
        Program.Wait(0.5f);
        Assert.Equal(ResMgr.UIRoot.childCount - 1, curtain.transform.GetSiblingIndex());
        Assert.InRange(image.color.a, 0.3f, 0.7f);
        Assert.Equal("Run", open.ActiveStateName);
        Program.Wait(0.6f);
        Assert.Equal("Done", open.ActiveStateName);
        Assert.Equal(Color.white, image.color);

        // 仅覆盖场景 moves the curtain to sibling 0, under the UI. With isFinishImm true the action
        // finishes at once, while the curtain fades on and deactivates itself after the 1 s fade.
        PlayMakerFSM close = Level(null, new RPG_CloseCurtain {
            overType = RPG_CloseCurtain.Type.仅覆盖场景, fromColor = Color.white, duration = 1f, isFinishImm = true });
        Program.Run(1);
        Assert.Equal("Done", close.ActiveStateName);
        Assert.Equal(0, curtain.transform.GetSiblingIndex());
        Assert.True(curtain.gameObject.activeSelf);
        Program.Wait(1.1f);
        Assert.False(curtain.gameObject.activeSelf);
    }

    [Fact]
    public void PanelFadeActionsShowAndHideAPanel()
    {
        Kit.ToLogin();
        GameObject panel = ResMgr.CreateObject(ResMgr.UIRoot, Prefab("MessageBox"));
        // The panel starts inactive. The fade in activates it and raises the Info alpha to 1, and
        // the fade out lowers it and deactivates the panel at the end.
        panel.SetActive(false);
        CanvasRenderer cr = panel.transform.Find("Info").GetComponent<CanvasRenderer>();
        Level(null, new RPG_PanelFadeIn { panelObject = Go(panel), duration = 1f });
        Program.Wait(0.5f);
        Assert.True(panel.activeSelf);
        Assert.InRange(cr.GetAlpha(), 0.3f, 0.9f);
        Program.Wait(0.6f);
        Assert.Equal(1f, cr.GetAlpha());
        Level(null, new RPG_PanelFadeOut { panelObject = Go(panel), duration = 1f });
        Program.Wait(0.5f);
        Assert.InRange(cr.GetAlpha(), 0.1f, 0.7f);
        Program.Wait(0.6f);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PoemsRollOutUnderTheirTitleThenLeave()
    {
        Kit.ToLogin();
        // Delay and roll-out left unset: 0.6 s, then rolled out over the whole duration.
        PlayMakerFSM level = Level(null, new RPG_PersonPoem { name = "沐风", poem = "十步杀一人", duration = 2f });
        Program.Run(1);
        Assert.Equal("Done", level.ActiveStateName);
        GameObject person = Kit.UI("PersonPoem(Clone)");
        Assert.Equal("沐风", Txt("Name", person.transform));
        Program.Wait(0.5f);
        Assert.Equal("", Txt("Content", person.transform));
        Program.Wait(1.2f);
        Assert.NotEqual("十步杀一人", Txt("Content", person.transform));
        Program.Wait(1f);
        Assert.Equal("十步杀一人", Txt("Content", person.transform));
        // 0.6 s in, 2 s held, 0.6 s out.
        Program.Wait(0.3f);
        Assert.True(person);
        Program.Wait(0.4f);
        Assert.False(person);

        ResMgr.ScenePoem("洛阳", "洛阳城东桃李花", 1.5f);
        GameObject scene = Kit.UI("ScenePoem(Clone)");
        Assert.Equal("洛阳", Txt("Name", scene.transform));
        // After 2 s the 0.6 s delay and the 1.5 s roll-out are past, so the full line shows.
        Program.Wait(2f);
        Assert.Equal("洛阳城东桃李花", Txt("Content", scene.transform));
        // 0.6 s in, 1.5 s held, 2 s out.
        Program.Wait(1.8f);
        Assert.True(scene);
        Program.Wait(0.5f);
        Assert.False(scene);
    }

    [Fact]
    public void SceneNameFadesInAndOutAndHidesOnLeavingTheScene()
    {
        Kit.ToLogin();
        UIF_SceneName name = ResMgr.UI_SceneName;
        // A 3 s name is still up at 3.5 s and gone by 4.1 s. OnSceneCutOut hides a shown name at
        // once.
        name.Show("青石镇", 3);
        Assert.Equal("青石镇", name.GetComponentInChildren<Text>().text);
        Program.Wait(3.5f);
        Assert.True(name.gameObject.activeSelf);
        Program.Wait(0.6f);
        Assert.False(name.gameObject.activeSelf);
        name.Show("药庐", 3);
        Program.Run(2);
        Singleton<Team>.Get.OnSceneCutOut();
        Assert.False(name.gameObject.activeSelf);
    }

    [Fact]
    public void ScrollTextRisesThroughItsMaskThenCallsBack()
    {
        Kit.ToLogin();
        bool done = false;
        UIF_ScrollText st = ResMgr.UI_ScrollText;
        // The text starts 30 below the mask, at y −30, and is near 0 after 1 s. The callback fires
        // and the panel is destroyed between 1 s and 2.1 s.
        st.Show("剧终", 30, 20, () => done = true);
        RectTransform text = st.transform.Find("Mask/Text") as RectTransform;
        Assert.Equal("剧终", text.GetComponent<Text>().text);
        Assert.Equal(-30f, text.anchoredPosition.y);
        Program.Wait(1f);
        Assert.InRange(text.anchoredPosition.y, -5f, 5f);
        Assert.False(done);
        Program.Wait(1.1f);
        Assert.True(done);
        Assert.False(st);
    }

    [Fact]
    public void BubbleAndHerbLabelFollowTheirTargetInSceneUIAndLeave()
    {
        Kit.ToLogin();
        GameObject npc = new GameObject("Npc");
        npc.transform.position = new Vector3(0, 2, 10);
        UIF_Bubble bubble = ResMgr.InitScenePanel<UIF_Bubble>(ResPath.UI_PanelPath_Bubble);
        // The bubble follows its bound transform: moving the npc to the right moves the bubble to
        // the right. It is destroyed after its 1 s show.
        bubble.Bind(npc.transform);
        bubble.Show("好热啊……", 1f, true);
        Assert.Equal("好热啊……", bubble.GetComponentInChildren<Text>().text);
        Program.Run(1);
        Vector3 at = bubble.transform.position;
        npc.transform.position = new Vector3(3, 2, 10);
        Program.Run(1);
        Assert.True(bubble.transform.position.x > at.x);
        Program.Wait(1f);
        Assert.False(bubble);

        // The herb label stays while its herb is there and goes with it.
        UIF_YaoCai label = ResMgr.InitScenePanel<UIF_YaoCai>(ResPath.UI_PanelPath_YaoCai);
        label.Bind(npc.transform);
        label.Init("甘草");
        Assert.Equal("甘草", label.GetComponentInChildren<Text>().text);
        Program.Wait(2f);
        Assert.True(label);
        npc.SetActive(false);
        Program.Run(2);
        Assert.False(label);
    }

    [Fact]
    public void QTEWaitsForTheButtonPressThenHides()
    {
        Kit.ToLogin();
        PlayMakerFSM level = Level("HIT", new RPG_QTE { finishEvent = "HIT" });
        Program.Run(2);
        GameObject qte = Kit.UI("QTEPanel(Clone)");
        Assert.True(qte.activeSelf);
        Assert.Equal("Run", level.ActiveStateName);
        // A pointer press alone, with no release, is enough to finish the level and hide the QTE
        // panel.
        PointerSim.Down(qte.transform.Find("Button").gameObject);
        Program.Run(1);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.False(qte.activeSelf);
    }

    [Fact]
    public void FinalPanelActionShowsTheEnding()
    {
        Player hero = Kit.Play(1);
        PlayMakerFSM level = Level(null, new RPG_FinalPanel());
        Program.Run(1);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.Equal("全剧终", Txt("FinalPanel(Clone)/Text"));
        // A key goes back to the login screen, with no HUD over it and no hero to steer.
        Program.Wait(2.5f);
        Program.Key("Space");
        Program.Wait(1);
        foreach (string hud in new[] { "RolePanel(Clone)", "JoyPanel(Clone)", "SkillPanel(Clone)" })
            Assert.False(Kit.UI(hud).activeSelf);
        Vector3 at = hero.transform.position;
        // Holding W for ten Runs leaves the hero in place, and Q no longer opens the record panel.
        Input.SetKey(KeyCode.W, true);
        Program.Run(10);
        Input.SetKey(KeyCode.W, false);
        Assert.Equal(at, hero.transform.position);
        Program.Key("Q");
        Assert.Null(Kit.UI("RecordPanel(Clone)"));
    }

    [Fact]
    public void CutToCameraMakesItTheCurrentAndMainCameraAndTheUICameraCanBeStored()
    {
        Kit.ToLogin();
        Camera old = ResMgr.curCam;
        // The SP_LookAt component is added so the test can show that cutting away removes it from
        // the old camera. With setMain the new camera becomes both ResMgr.curCam and Camera.main,
        // and RPG_GetUICamera stores the UI camera's object.
        old.gameObject.AddComponent<ActionSP.SP_LookAt>();
        GameObject cut = new GameObject("CutCam");
        cut.AddComponent<Camera>();
        cut.SetActive(false);
        FsmGameObject ui = new FsmGameObject();
        PlayMakerFSM level = Level(null, new RPG_CutToCamera { cameraObj = Go(cut), setMain = true }, new RPG_GetUICamera { storeGameObject = ui });
        Program.Run(1);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.True(cut.activeSelf && !old.gameObject.activeSelf);
        Assert.Null(old.GetComponent<ActionSP.SP_LookAt>());
        Assert.Same(cut.GetComponent<Camera>(), ResMgr.curCam);
        Assert.Same(cut.GetComponent<Camera>(), Camera.main);
        Assert.Same(ResMgr.UICam.gameObject, ui.Value);
    }

    [Fact]
    public void MenuBoxListsTheLabelsAtTheMouseAClickRunsThatActionAndEscTheLast()
    {
        Kit.Play(1);
        string ran = "";
        Input.mousePosition = new Vector3(740, 460, 0);
        ResMgr.MenuBox(new[] { "使用", "丢弃", "取消" }, new Action[] { () => ran += "use", () => ran += "drop", () => ran += "cancel" });
        GameObject box = Kit.UI("MenuBox(Clone)");
        Transform frame = box.transform.Find("Frame");
        // For this mouse position the box is placed at local (100, 100) and lists one row per
        // label, in order, with the box on top of escStack.
        Assert.Equal(new Vector3(100, 100, 0), box.transform.localPosition);
        Assert.Equal(3, frame.childCount);
        Assert.Equal("取消", Txt("Text", frame.GetChild(2)));
        Assert.Same(box, ResMgr.escStack.Peek());
        // A click runs only that row's action, destroys the box and pops its escStack entry.
        PointerSim.Click(frame.GetChild(1).gameObject);
        Program.Run(1);
        Assert.Equal("drop", ran);
        Assert.False(box);
        Assert.Empty(ResMgr.escStack);

        ResMgr.MenuBox(new[] { "使用", "取消" }, new Action[] { () => ran += ";use", () => ran += ";cancel" });
        box = Kit.UI("MenuBox(Clone)");
        // Escape runs the last action, here ";cancel", and closes the box.
        Program.Key("Escape");
        Assert.Equal("drop;cancel", ran);
        Assert.False(box);
        Assert.Empty(ResMgr.escStack);
    }

    [Fact]
    public void MenuBoxInKeyModeMovesWithWAndSAndRunsTheRowOnK()
    {
        Kit.ToLogin();
        string ran = "";
        // In key mode the highlighted row is the non-interactable one, starting at row 0. Three S
        // presses stop at row 2 instead of wrapping, W moves up to row 1, and K runs that row's
        // action ("load") and destroys the box.
        ResMgr.MenuBox(new[] { "存档", "读档", "返回" }, new Action[] { () => ran += "save", () => ran += "load", () => ran += "back" }, true);
        Transform frame = Kit.UI("MenuBox(Clone)/Frame").transform;
        Program.Run(1);
        Assert.False(frame.GetChild(0).GetComponent<Button>().interactable);
        for (int i = 0; i < 3; i++) Program.Key("S");
        Assert.True(!frame.GetChild(2).GetComponent<Button>().interactable && frame.GetChild(0).GetComponent<Button>().interactable);
        Program.Key("W");
        Assert.True(!frame.GetChild(1).GetComponent<Button>().interactable && frame.GetChild(2).GetComponent<Button>().interactable);
        Program.Key("K");
        Assert.Equal("load", ran);
        Assert.False(frame);
    }

    [Fact]
    public void RoleHUDShowsTheControlledHeroAndTheTeamBars()
    {
        Player hero = Kit.Play(1, 2);
        GameObject role = Kit.UI("RolePanel(Clone)");
        Team team = Singleton<Team>.Get;
        // The bars show these values as fractions: sp 40 gives 0.4, xp 25 gives 0.25 and half HP
        // gives 0.5. M switches the HUD to the other hero.
        team.sp = 40;
        team.xp = 25;
        hero.m_CurAttr.curHp = hero.m_CurAttr.maxHp / 2;
        Program.Run(1);
        Assert.True(role.activeSelf);
        Assert.Equal("李朔", Txt("Name", role.transform));
        Assert.Equal(hero.m_CurAttr.level.ToString(), Txt("Level", role.transform));
        Assert.Same(hero.data.headImage, role.transform.Find("Mask/HeadImg").GetComponent<Image>().sprite);
        Assert.Equal(0.5f, role.transform.Find("HpBar").GetComponent<Slider>().value, 1);
        Assert.EndsWith(hero.m_CurAttr.curHp + "/" + hero.m_CurAttr.maxHp, Txt("HpBar/Text", role.transform));
        Assert.Equal(0.4f, role.transform.Find("SpBar").GetComponent<Slider>().value, 3);
        Assert.Equal(0.25f, role.transform.Find("XpBar/Slider").GetComponent<Image>().fillAmount, 3);
        Program.Key("M");
        Program.Run(1);
        Assert.Equal("幽光", Txt("Name", role.transform));
        Assert.Same(ResMgr.curCtrlPlayer.data.headImage, role.transform.Find("Mask/HeadImg").GetComponent<Image>().sprite);
    }

    [Fact]
    public void SkillBarShowsOpenedButtonsGreyedWhenSealedOrShort()
    {
        Player hero = Kit.Play(1);
        GameObject bar = Kit.UI("SkillPanel(Clone)");
        Button skill1 = bar.transform.Find("Skill1/Button").GetComponent<Button>();
        Assert.True(Active(bar, "PuGong"));
        Assert.False(Active(bar, "Skill1"));
        // The level opens skill 1, then hands control back.
        Level(null, new RPG_EventSet { eventID = GlobalEvent.玩家_开启技能1 }, new RPG_GetControl());
        Program.Run(1);
        Assert.True(Active(bar, "Skill1") && !Active(bar, "Skill2") && !Active(bar, "FaBaoSkill"));
        Team team = Singleton<Team>.Get;
        // With sp at 10 the skill button is greyed, with 30 it is usable, and the 封印 state greys
        // it again whatever the sp.
        team.sp = 10;
        Program.Run(1);
        Assert.False(skill1.interactable);
        team.sp = 30;
        Program.Run(1);
        Assert.True(skill1.interactable);
        hero.m_Buffer.AddSState(SpeState.封印);
        Program.Run(1);
        Assert.False(skill1.interactable);
    }

    [Fact]
    public void GuideLongPressWaitsForAFullChargeThenTheRelease()
    {
        Kit.Play(1);
        PlayMakerFSM level = Level("GUIDED", new RPG_Guide {
            prefab = Go(Prefab("GuidePanel")), keys = new[] { UIF_Guide.Key.KLong }, finishEvent = "GUIDED" });
        Program.Run(2);
        GameObject guide = Kit.UI("GuidePanel(Clone)");
        Assert.True(Active(guide, "KeyKLong"));
        // A tap is not enough.
        Program.Key("K");
        Program.Wait(1f);
        Assert.True(guide);
        // Holding K for 3 s shows the charge effect on the controlled hero, but the level stays in
        // "Run" until the key is released.
        Input.SetKey(KeyCode.K, true);
        Program.Wait(3f);
        Assert.NotNull(ResMgr.curCtrlPlayer.jqBuffEffectObject);
        Assert.Equal("Run", level.ActiveStateName);
        Input.SetKey(KeyCode.K, false);
        Program.Run(2);
        Assert.Equal("Done", level.ActiveStateName);
        Assert.False(guide);
    }

    [Fact]
    public void XPSkillSplashShowsTheHerosEyesIconAndNameThenLeavesInRealTime()
    {
        Kit.ToLogin();
        // With timeScale at 0, the 1 s splash is still there at 1.3 s and gone by 1.6 s, so it
        // runs in unscaled time.
        Time.timeScale = 0;
        Texture2D eyes = new Texture2D(4, 4);
        Sprite icon = new Sprite();
        UIF_XPSkill xp = ResMgr.UI_XPSkill;
        xp.ShowText(eyes, icon, "天雷破", 1f);
        Assert.Equal("天雷破", Txt("Name", xp));
        Assert.Same(icon, xp.transform.Find("Icon").GetComponent<Image>().sprite);
        Assert.Same(eyes, xp.GetComponentInChildren<ReplaceTexture>().GetComponent<Renderer>().material.mainTexture);
        Program.Wait(1.3f);
        Assert.True(xp);
        Program.Wait(0.3f);
        Assert.False(xp);
    }
}
