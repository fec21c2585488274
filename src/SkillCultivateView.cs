/*
 * Displays a Player's current cultivation: the book in an ItemSlot, the cultivation experience on
 * a ProgressBar, and the book and skill names. Clicking the slot calls Rest on the player's
 * cultivation and redraws. Get runs Init only when it adds the component, and Init draws the empty
 * state until SetData supplies a player.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillCultivateView : UIBehaviour,IView,SlotView {
	ItemSlot slot;
	ProgressBar expBar;
    Text bookName,skillName;
	bool bInit;
    Player _bindPlayer;

    #region SlotViewImpl
    void SlotView.OnSlotClick (ItemData data){
        if (_bindPlayer)
        {
            _bindPlayer.m_Cultivation.Rest();
            Refrash();
        }
    }
    #endregion

    #region InterfaceImpl
    public void Init(Transform tr){
		bInit = true;
        _bindPlayer = null;

        slot = ItemSlot.Get(tr.Find("Slot").GetComponent<Button>(),this);
        expBar = ProgressBar.Get (tr.Find ("ExpBar").GetComponent<Slider> ());
        bookName = tr.Find("MiJi").GetComponent<Text>();
        skillName = tr.Find("XiDe").GetComponent<Text>();

        Refrash();
    }
	
	public void SetData(Player p){
		_bindPlayer = p;
        Refrash();
    }

    public void Refrash()
    {
        Cultivation.Node aNode = _bindPlayer ? _bindPlayer.m_Cultivation.curCult : null;
        if (aNode != null)
        {
            slot.SetItem(aNode.book);
            // A node without a book shows 0/0. ProgressBar turns max 0 into a divisor of 1, so the
            // bar sits at zero.
            expBar.SetData(aNode.book ? aNode.exp : 0, aNode.book ? (int)aNode.book.expCultivate : 0);
            bookName.text = aNode.book ? aNode.book.Name : string.Empty;
            // Joins the skill name and the result of GetColorMainType with a middle dot.
            skillName.text = aNode.book ? aNode.book.skill.Name + "·" + aNode.book.skill.GetColorMainType() : string.Empty;
        }
        else
        {
            slot.SetItem(null);
            expBar.SetData(0, 0);
            bookName.text = string.Empty;
            skillName.text = string.Empty;
        }
    }
    #endregion

    public static SkillCultivateView Get(Transform tr){
        SkillCultivateView a = tr.GetComponent<SkillCultivateView>();
        if (!a)
        {
            a = tr.gameObject.AddComponent<SkillCultivateView>();
            a.Init(tr);
        }
        return a;
    }
}
