/*
 * System menu: the BGM and SE page groups mute or unmute their sound sources, and three buttons
 * save, load and exit. Saving is refused with a centre tip while ResMgr.gevent contains -1.
 * Otherwise save closes this panel first, as load always does.
 */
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

        // Init selects page 0 (on), so each group is then set back to the source's current state.
        bool bgmOff = ResMgr.soundMgr.bgm.mute, seOff = ResMgr.soundMgr.sound.mute;
        _bgm = tr.Find("SysSet/BGM").GetComponent<PageGroup>();
        _bgm.Init();
        _bgm.SelPage(bgmOff ? 1 : 0);

        _sound = tr.Find("SysSet/SE").GetComponent<PageGroup>();
        _sound.Init();
        _sound.SelPage(seOff ? 1 : 0);

        tr.Find("SysSet/Save").GetComponent<Button>().onClick.AddListener(OnSave);
        tr.Find("SysSet/Load").GetComponent<Button>().onClick.AddListener(OnLoad);
        tr.Find("SysSet/Exit").GetComponent<Button>().onClick.AddListener(OnExit);
    }

    /// <summary>
    /// Any page that is not in _bgm is taken to belong to the SE group.
    /// </summary>
    void OnPageSelected(PageButton p)
    {
        // Page 0 of each group turns its source on, page 1 off.
        (_bgm.Contain(p) ? ResMgr.soundMgr.bgm : ResMgr.soundMgr.sound).mute = p.GetIndex() == 1;
    }
 
    void OnSave()
    {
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
        ResMgr.UI_Record.Load(0f, null);
    }

    void OnExit()
    {
        BaseFun.ExitGame();
    }
}
