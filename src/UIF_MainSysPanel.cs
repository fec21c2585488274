using System;
using UnityEngine;
using UnityEngine.UI;

public class UIF_MainSysPanel : MainBase
{
    PageGroup _bgm;
    PageGroup _sound;

    void Awake()
    {
        Transform tr = transform;

        _bgm = tr.Find("SysSet/BGM").GetComponent<PageGroup>();
        _bgm.Init();

        _sound = tr.Find("SysSet/SE").GetComponent<PageGroup>();
        _sound.Init();

        tr.Find("SysSet/Save").GetComponent<Button>().onClick.AddListener(OnSave);
        tr.Find("SysSet/Load").GetComponent<Button>().onClick.AddListener(OnLoad);
        tr.Find("SysSet/Exit").GetComponent<Button>().onClick.AddListener(OnExit);
    }

    void OnPageSelected(PageButton p)
    {
    }
 
    void OnSave()
    {
        // Event -1 in gevent blocks saving; a tip shows and the panel stays open.
        if (ResMgr.gevent.Contains(-1))
        {
            ResMgr.ShowCenterTip("当前<color=red>禁止存档</color>", 3f, false, false, TextAnchor.MiddleCenter);
        }
        else
        {
            OnClose();
            ResMgr.UI_Record.Save();
        }
    }

    void OnLoad()
    {
        OnClose();
        // A zero first argument is passed with no callback, unlike the load from the title screen.
        ResMgr.UI_Record.Load(0f, null);
    }

    void OnExit()
    {
        BaseFun.ExitGame();
    }
}
