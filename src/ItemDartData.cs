using UnityEngine;

public class ItemDartData : ItemData {
    public enum iSubType {None = 0, 暗器 = 1, 符咒 = 2, }

    [Header("暗器属性")]
    [Tooltip("子类型")]
    public iSubType Type;
    [Tooltip("伤害值")]
    public int damageValue;
    [Tooltip("反向补充-吸腥锁")]
    public bool bReverseResume;
    [Tooltip("挂接的Buffer")]
    public IBuffData buff;
    [Tooltip("Buffer持续时间")]
    public float duration = 2.0f;
    [Tooltip("保底命中率"), Range(0, 100)]
    public int rate = 0;

    public override int subType {
        get {
            return (int)Type;
        }
    }

    public override string GetTip() {
        // A None subtype has no tip at all, so fill in Type for every dart asset.
        if (Type == iSubType.None) return string.Empty;

        string reverse = bReverseResume ? "<color=lime>[<size=20>吸取生命</size>]</color>" : string.Empty;
        string buffStr = buff ? "\n附加状态: " + buff.Name : string.Empty;
        string subTypeStr = Type == ItemDartData.iSubType.暗器 ? "实体" : "灵体";

        return string.Format("{3}伤害: {0}点 {1}{2}",
                              damageValue, reverse, buffStr, subTypeStr);
    }

    public override PlayMakerFSM OnUse(Player p)
    {
        // Looks for a target within 10 units; with none, nothing is spawned, nothing is taken from
        // the bag and null is returned.
        GameObject target = p.smartLock.SmartTarget(10f);
        if (target)
        {
            Actor actor = target.GetComponent<Actor>();
            // The behaviour object is created only once a target exists, so a miss leaves no stray
            // FSM; base.OnUse returns null when no fsm prefab is set, and then nothing is thrown
            // or taken from the bag.
            PlayMakerFSM fsm = base.OnUse(p);
            if (!fsm) return null;
            p.FaceTo(actor.myTr.position);
            fsm.SetLocalObject("v_target", actor);
            // One dart is consumed per throw, after the FSM has its target set.
            Singleton<Team>.Get.bag.Dec(ID);

            return fsm;
        }
        return null;
    }
}
