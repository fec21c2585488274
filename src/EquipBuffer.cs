/*
 * Holds equipment-granted buffs, at most one per buff ID, and on each hit tries to apply the buffs
 * tied to the hitting slot to the target. Init must set the owner first, because its luck is
 * checked against the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class EquipBuffer
{
    [Serializable]
    public struct Node
    {
        public EquipBuffType type;
        public IBuffData buff;
        public float duration;
    }

    Player _owner;
    Dictionary<int, Node> _buff = new Dictionary<int, Node>();

    public void Init(Player p)
    {
        _owner = p;
    }

    /// <summary>
    /// A Weapon slot hit uses Weapon buffs, and any other slot uses Fabao buffs; each matching buff
    /// rolls luck separately.
    /// </summary>
    public void OnHitSomeone(ISkill.SlotType type, Actor target)
    {
        EquipBuffType t = type == ISkill.SlotType.Weapon ? EquipBuffType.Weapon : EquipBuffType.Fabao;
        foreach (var item in _buff)
        {
            if (item.Value.type == t)
            {
                // The buff is not applied while the target already has that state.
                if (!target.m_Buffer.ContainSState(item.Value.buff.m_State))
                {
                    if (BaseFun.CheckByLuck(_owner, target))
                    {
                        target.m_Buffer.AddState(item.Value.buff, item.Value.duration);
                    }
                }
            }
        }
    }

    /// <summary>
    /// An existing buff ID is ignored, so the first type and duration registered stay.
    /// </summary>
    public void AddBuff(EquipBuffType type, IBuffData buff, float duration)
    {
        if (!_buff.ContainsKey(buff.ID))
        {
            _buff.Add(buff.ID, new Node
            {
                type = type,
                buff = buff,
                duration = duration
            });
        }
    }
    public void RemoveBuff(IBuffData buff)
    {
        if (_buff.ContainsKey(buff.ID))
        {
            _buff.Remove(buff.ID);
        }
    }
}
