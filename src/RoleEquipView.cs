/*
 * Shows a Player's equipped items, one IcoButton per slot, plus the role name. Clicking a slot
 * does not unequip anything here: TakeOff looks up that slot's item and sends OnItemTakeoff up the
 * hierarchy with it, leaving the change to a receiver there. SetData(Player) stores the player and
 * redraws, and a redraw waits until both Init and a player are present.
 */
using UnityEngine.UI;
using UnityEngine;

public class RoleEquipView : IView {
    Text roleName;
	IcoButton weaponBt;
	IcoButton helmetBt;
	IcoButton armourBt;
	IcoButton shoesBt;
	IcoButton jewelryBt;
    IcoButton fabaoBt;
    Player pla;
    Transform tr;
    bool bInit;

    #region InterfaceImpl
    public void Init(Transform tr){
        this.tr = tr;
        roleName = tr.Find("Name/Text").GetComponent<Text>();
		// Only the weapon and fabao buttons get a format string, and only those two also receive
		// the equipment container in Refrash.
		weaponBt = IcoButton.Get(tr.Find("Weapon").GetComponent<Button>(),"熟练度：<size=16>{0}</size>");
        weaponBt.onClick = go => TakeOff(ItemEquipData.iSubType.武器);
		helmetBt = IcoButton.Get(tr.Find("Helmet").GetComponent<Button>(),"");
        helmetBt.onClick = go => TakeOff(ItemEquipData.iSubType.头饰);
		armourBt = IcoButton.Get(tr.Find("Armour").GetComponent<Button>(),"");
        armourBt.onClick = go => TakeOff(ItemEquipData.iSubType.衣服);
		shoesBt = IcoButton.Get(tr.Find("Shoes").GetComponent<Button>(),"");
        shoesBt.onClick = go => TakeOff(ItemEquipData.iSubType.鞋子);
		jewelryBt = IcoButton.Get(tr.Find("Jewelry").GetComponent<Button>(),"");
        jewelryBt.onClick = go => TakeOff(ItemEquipData.iSubType.饰品);
        fabaoBt = IcoButton.Get(tr.Find("Fabao").GetComponent<Button>(), "成长值：<size=16>{0}</size>");
        fabaoBt.onClick = go => TakeOff(ItemEquipData.iSubType.法宝);

        bInit = true;
    }

    void TakeOff(ItemEquipData.iSubType subType){
        if (pla)
        {
            ItemEquipData aData = pla.m_Equip.GetSlot(subType);
            // An empty slot sends nothing.
            if(aData)
                tr.SendMessageUpwards("OnItemTakeoff", aData);
        }
    }

    void Refrash(){
        if(bInit && pla){
            roleName.text = pla.data.Name;
			weaponBt.SetData(pla.m_Equip.weapon, pla.m_Equip);
            fabaoBt.SetData(pla.m_Equip.fabao, pla.m_Equip);
			helmetBt.SetData(pla.m_Equip.helmet); 
			armourBt.SetData(pla.m_Equip.armour);
			shoesBt.SetData(pla.m_Equip.shoes);
			jewelryBt.SetData(pla.m_Equip.jewelry);
        }
    }

    public void SetData(Player p){
        pla = p; Refrash();
    }

    /// <summary>
    /// The item argument is not used; any item change simply redraws every slot from the stored
    /// player.
    /// </summary>
    public void SetData(ItemData item){
        Refrash();
    }

    public void CutinEffect(ItemData item){
        // subType is an int compared against the enum values cast to int. A null item, or a
        // subtype that matches no slot, does nothing.
        if(item)
            switch(item.subType){
                case (int)ItemEquipData.iSubType.武器: weaponBt.CutinEffect(item); break;
                case (int)ItemEquipData.iSubType.头饰: helmetBt.CutinEffect(item); break;
                case (int)ItemEquipData.iSubType.衣服: armourBt.CutinEffect(item); break;
                case (int)ItemEquipData.iSubType.鞋子: shoesBt.CutinEffect(item); break;
                case (int)ItemEquipData.iSubType.饰品: jewelryBt.CutinEffect(item); break;
                case (int)ItemEquipData.iSubType.法宝: fabaoBt.CutinEffect(item); break;
            }
    }
    #endregion
}
