using System;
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

    public static GameObject UI(string path)
    {
        Transform t = ResMgr.UIRoot.Find(path);
        return t ? t.gameObject : null;
    }
}
