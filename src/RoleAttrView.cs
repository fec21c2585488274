/*
 * Fills a character attribute panel from a Player. Init caches one Text per named child row,
 * taking each row's first child as its value text, and sets up a nested buff list. SetData then
 * writes current attributes, combo bonuses and buffs into these. SetData does nothing before Init
 * or when there is no player. The nested BuffStateView reuses a fixed set of child slots: it hides
 * all of them, then fills them in order.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class RoleAttrView : IView
{
    Text _level, _hp, _wx, _exp, _expUp, _str, _def, _dex, _alg, _lucky, _spirituality, _noetic;
    bool _bInit = false;
    BuffStateView _bsView = new BuffStateView();

    public void Init(Transform tr)
    {
        _level = tr.Find("Level").GetChild(0).GetComponent<Text>();
        _hp = tr.Find("HP").GetChild(0).GetComponent<Text>();
        _wx = tr.Find("WX").GetChild(0).GetComponent<Text>();
        _exp = tr.Find("EXP").GetChild(0).GetComponent<Text>();
        _expUp = tr.Find("EXPUP").GetChild(0).GetComponent<Text>();
        _str = tr.Find("STR").GetChild(0).GetComponent<Text>();
        _def = tr.Find("DEF").GetChild(0).GetComponent<Text>();
        _dex = tr.Find("DEX").GetChild(0).GetComponent<Text>();
        _alg = tr.Find("ALG").GetChild(0).GetComponent<Text>();
        _lucky = tr.Find("Lucky").GetChild(0).GetComponent<Text>();
        _spirituality = tr.Find("Spirituality").GetChild(0).GetComponent<Text>();
        _noetic = tr.Find("Noetic").GetChild(0).GetComponent<Text>();

        _bsView.Init(tr.Find("Buff"));

        _bInit = true;
    }
    public void SetData(Player p)
    {
        if (_bInit && p)
        {
            _level.text = p.m_CurAttr.level.ToString();
            _hp.text = BaseFun.GetColorHp(p) + FormatComboAttr(p.m_ComboAttr._hp);
            _wx.text = BaseFun.GetColorWX(p.m_CurAttr.wx);
            _exp.text = p.m_CurAttr.curExp.ToString();
            // Shows the experience still needed for the next level. For example, upExp 500 and
            // curExp 320 display 180.
            _expUp.text = (p.m_CurAttr.upExp - p.m_CurAttr.curExp).ToString();
            _str.text = p.m_CurAttr.curStr.ToString() + FormatComboAttr(p.m_ComboAttr._str);
            _def.text = p.m_CurAttr.curDef.ToString() + FormatComboAttr(p.m_ComboAttr._def);
            _dex.text = p.m_CurAttr.curDex.ToString() + FormatComboAttr(p.m_ComboAttr._dex);
            _alg.text = p.m_CurAttr.curAlg.ToString() + FormatComboAttr(p.m_ComboAttr._alg);
            _lucky.text = p.m_CurAttr.curLucky.ToString();
            _spirituality.text = p.m_CurAttr.curSpirituality.ToString();
            _noetic.text = p.m_CurAttr.curNoetic.ToString();

            _bsView.SetData(p);
        }
    }

    /// <summary>
    /// Builds the bonus suffix for an attribute. A bonus of 1.5 becomes " (+1.50)", and a zero or
    /// negative bonus adds nothing.
    /// </summary>
    private string FormatComboAttr(float v)
    {
        return v > 0? string.Format(" (+{0:0.00})", v) : string.Empty;
    }

    class BuffStateView : IView
    {
        public void Init(Transform tr)
        {
            // Creates one Node per child of the Buff transform, so that child count caps how many
            // buffs can be shown.
            m_Nodes = new Node[tr.childCount];
            for (int i = 0; i < tr.childCount; i++ )
            {
                m_Nodes[i] = new Node(tr.GetChild(i));
            }
        }

        public void SetData(Player p)
        {
            // Hiding every node first clears slots left over from an earlier call when fewer buffs
            // remain.
            foreach(Node n in m_Nodes)
                n.Hide();

            List<Buffer.BuffRTData> aDatas = p.m_Buffer.GetRTData();
            // Shows only the first min(buff count, slot count) buffs. With 5 slots and 7 buffs,
            // the last 2 are not shown.
            for (int i = 0; i < aDatas.Count && i < m_Nodes.Length; i++ )
            {
                m_Nodes[i].SetData(aDatas[i].data);
            }
        }

        private Node[] m_Nodes;

        class Node{
            Image icon;
            Text name;
            Transform _tr;

            /// <summary>
            /// Each node expects an Image on its own transform and the name Text on its first
            /// child, and it starts hidden.
            /// </summary>
            public Node(Transform tr){
                _tr = tr;
                icon = _tr.GetComponent<Image>();
                name = _tr.GetChild(0).GetComponent<Text>();
                Hide();
            }

            public void SetData(IBuffData bd){
                icon.sprite = bd.Icon;
                name.text = bd.Name;
                _tr.gameObject.SetActive(true);
            }

            public void Hide()
            {
                _tr.gameObject.SetActive(false);
            }
        }
    }
}
