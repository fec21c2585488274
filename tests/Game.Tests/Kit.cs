using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine and the game keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Kit
{
    public const int Money = 10210000, Sword = 10110001, Armour = 10120001, Fabao = 10130001, RedDrug = 10310001, Antidote = 10310002,
        Wine = 10310003, Elixir = 10310004, Food = 10310005, XianDan = 10310006, Book = 10410001, Recipe = 10410002, Jade = 10410003,
        HuiChunFang = 10410011, Herb = 10510001, DangGui = 10510011, GanCao = 10510012, FengMi = 10510013, MuTan = 10510014, YaoZha = 10510015;
    public const string BagList = "MainBagPanel(Clone)/BagView/ItemRect/Content";

    // A fresh run started as the host starts it: the engine emptied, a new save folder, scene "Login".
    public static void Boot()
    {
        EngineLoop.Reset();
        // Every run rolls the same dice, so a test's outcome does not depend on chance.
        UnityEngine.Random.InitState(1);
        FsmVariables.ResetGlobals();
        ResMgr.isInit = false;
        // A new process starts with ResMgr's cached panels and managers unset.
        foreach (FieldInfo f in typeof(ResMgr).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        ResMgr.escStack.Clear();
        ResMgr.gevent.Clear();
        ResMgr.mevent.Clear();
        ResMgr.jiaohu.Clear();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid().ToString("N"));
        Program.Start();
    }

    // Booted and past the splash: the login screen is up.
    public static void ToLogin()
    {
        Boot();
        Program.Wait(7);
    }

    // A new game (Normal difficulty) from the login screen, then a level's FSM that places each hero,
    // joins it to the team (RPG_PlayerJoin) and gives control (RPG_GetControl, camera 6 up and 8 behind). Returns the hero under control.
    public static Player Play(params int[] heroIds)
    {
        ToLogin();
        Program.Click("LoginPanel/NewGame");
        Program.Wait(1);
        Program.Click("DCLevelPanel/Normal");
        Program.Wait(1);
        var states = new List<FsmState>();
        var vars = new FsmGameObject[heroIds.Length];
        for (int i = 0; i < heroIds.Length; i++)
        {
            vars[i] = new FsmGameObject { Name = "v_hero" + i };
            states.Add(S("Join" + i, "FINISHED>" + (i + 1 < heroIds.Length ? "Join" + (i + 1) : "Control"),
                new HutongGames.PlayMaker.Actions.RPG_CreateObj { gameObject = Go(ResMgr.QueryPlayerShow(heroIds[i])),
                    storeObject = new FsmGameObject { Name = vars[i].Name }, position = new FsmVector3 { Value = new Vector3(2 * i, 0, 0) } },
                new HutongGames.PlayMaker.Actions.RPG_PlayerJoin { gameObject = new FsmGameObject { Name = vars[i].Name },
                    storeObject = new FsmGameObject { Name = vars[i].Name } }));
        }
        states.Add(S("Control", "", new HutongGames.PlayMaker.Actions.RPG_GetControl { camOffset = new FsmVector3 { Name = "v_camOffset" } }));
        Fsm("Level", states.ToArray()).fsm.variables = new FsmVariables { gameObjectVariables = vars,
            vector3Variables = new[] { new FsmVector3 { Name = "v_camOffset", Value = new Vector3(0, 6, -8) } } };
        Program.Wait(1);
        return ResMgr.curCtrlPlayer;
    }

    // A level's state: "EVENT>State" transitions separated by spaces, then its actions.
    public static FsmState S(string name, string transitions, params FsmStateAction[] actions)
    {
        List<FsmTransition> ts = new List<FsmTransition>();
        foreach (string t in transitions.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            ts.Add(new FsmTransition { @event = t.Split('>')[0], toState = t.Split('>')[1] });
        return new FsmState { name = name, actions = actions, transitions = ts.ToArray() };
    }

    // A level's FSM on an object; it enters its first state on the next frame.
    public static PlayMakerFSM Fsm(GameObject go, params FsmState[] states)
    {
        PlayMakerFSM pm = go.AddComponent<PlayMakerFSM>();
        pm.fsm.name = go.name;
        pm.fsm.states = states;
        return pm;
    }

    public static PlayMakerFSM Fsm(string name, params FsmState[] states) { return Fsm(new GameObject(name), states); }

    // A level's FSM: one state running the actions, then "Done" on FINISHED or on the event doneOn.
    public static PlayMakerFSM Level(string doneOn, params FsmStateAction[] actions)
    {
        return Fsm("Level", S("Run", "FINISHED>Done " + doneOn + ">Done", actions), S("Done", ""));
    }

    public static FsmGameObject Go(GameObject go) { return new FsmGameObject { Value = go }; }
    public static FsmOwnerDefault On(GameObject go) { return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = Go(go) }; }

    // A prefab placed in the scene as a level places it.
    public static GameObject Place(string prefab, Vector3 pos)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab));
        go.transform.position = pos;
        return go;
    }

    // A level places a monster or an NPC and sets its patrol centre, as a scene instance would.
    public static T Spawn<T>(string prefab, Vector3 pos) where T : Actor
    {
        GameObject go = Place(prefab, pos);
        go.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmVector3("v_SpawnPos").Value = pos;
        return go.GetComponent<T>();
    }

    // A level-1 wolf (str 12, def 7, 120 HP) facing the hero, with its AI off (it starts far away so
    // that its first frame does not attack).
    public static Monster Wolf(Vector3 pos)
    {
        Monster m = Spawn<Monster>("Monsters/Wolf", pos);
        m.transform.position += Vector3.forward * 100;
        Program.Run(1);
        m.aiFsm.enabled = false;
        m.transform.position = pos;
        m.FaceTo(ResMgr.curCtrlPlayer.transform.position);
        return m;
    }

    // A click on the row of the list that shows the name, then on the entry of the menu it opens.
    public static void Pick(string list, string name, string entry)
    {
        PointerSim.Click(Row(UI(list).transform, "Button/Name", name).Find("Button").gameObject);
        Program.Run(1);
        PointerSim.Click(Row(UI("MenuBox(Clone)/Frame").transform, "Text", entry).gameObject);
        Program.Run(1);
    }

    static Transform Row(Transform list, string label, string text)
    {
        for (int i = 0; i < list.childCount; i++)
            if (Txt(label, list.GetChild(i)) == text) return list.GetChild(i);
        throw new ArgumentException(text);
    }

    // The text at the path under root, or under UIRoot.
    public static string Txt(string path, Component root = null) { return (root ? root.transform : ResMgr.UIRoot).Find(path).GetComponent<Text>().text; }

    public static GameObject UI(string path)
    {
        Transform t = ResMgr.UIRoot.Find(path);
        return t ? t.gameObject : null;
    }
}
