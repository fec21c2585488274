/*
 * Shows a Player's five skill slots as IcoButtons, plus the role name. Clicking a slot calls
 * TakeOut on the player's skill component for that slot type. Nothing is drawn until both Init and
 * SetData have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleSkillView : IView {
    Text _roleName;
    IcoButton _pugong, _roll, _skill1, _skill2, _skillFabo;
    Player pla;
    bool bInit;

    #region InterfaceImpl
    public void Init(Transform tr){
        _roleName = tr.Find("RoleName/Text").GetComponent<Text>();

        _pugong = IcoButton.Get(tr.Find("PuGong").GetComponent<Button>(),"熟练度：<size=16>{0}</size>"); 
        _pugong.onClick = go => TakeOut(ISkill.SlotType.普攻);
        _roll = IcoButton.Get(tr.Find("Roll").GetComponent<Button>(),"熟练度：<size=16>{0}</size>");         
        _roll.onClick = go => TakeOut(ISkill.SlotType.腾挪);
        _skill1 = IcoButton.Get(tr.Find("Skill1").GetComponent<Button>(),"熟练度：<size=16>{0}</size>");     
        _skill1.onClick = go => TakeOut(ISkill.SlotType.技能1);
        _skill2 = IcoButton.Get(tr.Find("Skill2").GetComponent<Button>(),"熟练度：<size=16>{0}</size>");     
        _skill2.onClick = go => TakeOut(ISkill.SlotType.技能2);
        _skillFabo = IcoButton.Get(tr.Find("FabaoSkill").GetComponent<Button>(),"熟练度：<size=16>{0}</size>");     
        _skillFabo.onClick = go => TakeOut(ISkill.SlotType.法宝技);

        bInit = true;
    }

    void TakeOut(ISkill.SlotType subType){
        if (pla)
        {
            // Refrash runs right after, so the buttons reflect the change without waiting for an
            // outside SetData call.
            pla.m_Skill.TakeOut(subType);
            Refrash();
        }
    }

    void Refrash(){
        if(bInit && pla){
            _roleName.text = pla.data.Name;
            // Each button receives its slot's skill along with the whole skill component.
            _pugong.SetData(pla.m_Skill.pugong, pla.m_Skill); 
            _roll.SetData(pla.m_Skill.roll, pla.m_Skill);     
			_skill1.SetData(pla.m_Skill.skill1, pla.m_Skill);
            _skill2.SetData(pla.m_Skill.skill2, pla.m_Skill);
            _skillFabo.SetData(pla.m_Skill.fabaoSkill, pla.m_Skill);
        }
    }

    public void SetData(Player p){
        pla = p; Refrash();
    }
    #endregion
}
