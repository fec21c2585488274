using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Kit
{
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
                new HutongGames.PlayMaker.Actions.RPG_CreateObj { gameObject = new FsmGameObject { Value = ResMgr.QueryPlayerShow(heroIds[i]) },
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
    public static FsmOwnerDefault On(GameObject go) { return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = go } }; }

    // A prefab placed in the scene as a level places it.
    public static GameObject Place(string prefab, Vector3 pos)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefab));
        go.transform.position = pos;
        return go;
    }

    public static GameObject UI(string path)
    {
        Transform t = ResMgr.UIRoot.Find(path);
        return t ? t.gameObject : null;
    }
}
