using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attributes on the equipment screen: each value with the change that wearing the selected item
/// would bring, as Equip.VarietyString gives them.
/// </summary>
public class EquipAttrView : IView
{
    /// <summary>
    /// One attribute: child 0 shows the value and child 1 the change, both Texts.
    /// </summary>
    public class Node
    {
        AttrType _type;
        Text _value;
        Text _variety;

        public Node(AttrType type, Transform tr)
        {
            _type = type;
            _value = tr.GetChild(0).GetComponent<Text>();
            _variety = tr.GetChild(1).GetComponent<Text>();
        }

        public void Show(string[] original, string[] variety)
        {
            _value.text = original[(int)_type];
            _variety.text = variety[(int)_type];
        }
    }

    // Child names in AttrType order; missing children are skipped.
    static readonly string[] stNames = { "HP", "WX", "STR", "DEF", "DEX", "ALG", "Lucky", "Spirituality", "Noetic" };

    Node[] _nodes;
    Player _player;

    public void Init(Transform tr)
    {
        _nodes = new Node[stNames.Length];
        for (int i = 0; i < stNames.Length; i++)
        {
            Transform t = tr.Find(stNames[i]);
            if (t)
                _nodes[i] = new Node((AttrType)i, t);
        }
    }

    public void SetData(Player p)
    {
        _player = p;
        Show(null);
    }

    /// <summary>
    /// As in TradeDragRole, an item the hero cannot wear shows no change.
    /// </summary>
    public void SetData(ItemData item)
    {
        Show(item && item.CheckStatus(_player) ? item as ItemEquipData : null);
    }

    void Show(ItemEquipData item)
    {
        if (!_player)
            return;

        string[] original, variety;
        _player.m_Equip.VarietyString(item, out original, out variety, BaseFun.GetOrignalString);
        foreach (Node n in _nodes)
        {
            if (n != null) n.Show(original, variety);
        }
    }
}
