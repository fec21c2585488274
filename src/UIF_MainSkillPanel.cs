/*
 * Skill panel: a role switch puts the player's UI model under Camera/BindPoint and rebinds the
 * skill view and skill list. A skill shortcut cuts the node into the bound player's m_Skill and
 * redraws the skill view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_MainSkillPanel : MainBase
{
    SwitchRoleView _srView;
    SkillListView _listView;

    Player _bindPlayer;

    Transform _bindPoint;

    RoleSkillView _skillView = new RoleSkillView();

    void Awake()
    {
        Transform tr = transform;

        _bindPoint = tr.Find("Camera/BindPoint");

        _skillView.Init(tr.Find("SkillView"));

        _listView = SkillListView.Get(tr.Find("SkillListView"));

        _srView = SwitchRoleView.Get(tr.Find("SwitchRole"));
    }

    void OnSwitchRole(Player p)
    {
        _bindPlayer = p;

        BaseFun.DestroyAllChild(_bindPoint, false);

        GameObject model = Instantiate(p.data.uiModel);
        model.transform.SetParent(_bindPoint, false);

        _skillView.SetData(p);
        _listView.SetData(p);
    }

    void OnSkillShortcut(SkillNode skData)
    {
        _bindPlayer.m_Skill.CutIn(skData);
        _skillView.SetData(_bindPlayer);
    }
}
