/*
 * Abstract base for inventory item assets. It adds shared inventory fields and a set of virtual
 * hooks that subclasses override for tips, use and equipping. Battle use clones the configured
 * PlayMakerFSM prefab and hands the clone the user and the item. Putting on takes one unit out of
 * the team bag by ID, and taking off returns one; each player overload forwards to its
 * parameterless twin.
 */
using UnityEngine;

public abstract class ItemData : IData {
    /// <summary>
    /// The later names are aliases: 任务类, 铸造类, 普通装备类 and 武器类 share values with 特殊类, 材料类, 装备类 and
    /// 法宝类.
    /// </summary>
    public enum iType { 无, 货币类, 特殊类, 材料类, 药品类, 装备类, 法宝类,投掷类, 任务类 = 特殊类, 铸造类 = 材料类, 普通装备类 = 装备类, 武器类 = 法宝类,}
    public enum iStatus
    {
        LISHUO = 1,
        YOUGUANG,
        MUFENG,
        YIZAISHUI,
        JISHUYE,
    }
    [System.Serializable]public class Bits {public bool CanDestroy = true; public bool CanSail = true; public bool RollTip = true; public bool CenterTip = true;}

    [Header("公有属性")]
    [Tooltip("按物品派生类自动设置，不需要关注"), HideInInspector]
    public iType MainType;
    [Tooltip("功能掩码位")]
    public Bits BitMask;
    [Tooltip("排序ID-只影响在物品列表中的顺序，越小越靠前")]
    public int m_SortID;
    [Tooltip("最大数量")]
    public int m_MaxPlex = 99;
    [Tooltip("买入价格")]
    public int m_Price;
    [TextArea(10, 15)]
    [Tooltip("描述")]
    public string Content = "伙计们，难道不想说点儿啥？";
    [Tooltip("图标")]
    public Sprite Icon;
    [Tooltip("场景中的显示")]
    public GameObject mapItem;
    [Tooltip("行为脚本")]
    public PlayMakerFSM fsm;

    public abstract int subType
    {
        get;
    }

    public override int SortID
    {
        get
        {
            // A positive m_SortID overrides the ID order, and 0 or below falls back to ID; for
            // example, m_SortID 0 with ID 42 sorts as 42.
            if (m_SortID > 0)
                return m_SortID;
            return base.SortID;
        }
    }

    /// <summary>
    /// 图鉴、背包里显示的描述
    /// </summary>
    public virtual string GetTip()
    {
        return string.Empty;
    }

    /// <summary>
    /// 图鉴里显示的属性描述
    /// </summary>
    public virtual string GetDevTip(Player p)
    {
        return string.Empty;
    }

    /// <summary>
    /// 检测能否使用该物品
    /// </summary>
    /// <param Name="p">使用者</param>
    /// <returns>是否可用</returns>
    public virtual bool CheckStatus(Player p)
    {
        return true;
    }

    /// <summary>
    /// 根据资料有效来屏蔽显示
    /// </summary>
    public virtual bool GetValid(Player p)
    {
        return true;
    }

    /// <summary>
    /// 菜单中使用物品
    /// </summary>
    public virtual void OnUse()
    {
    }

    //道具drop，战斗中使用，FSM行为
    public virtual PlayMakerFSM OnUse(Player p)
    {
        // Without an fsm prefab nothing is created and null is returned, which ItemDartData treats
        // as a failed throw. The clone gets v_User and v_Item before PLAYER_USEITEM is sent, so
        // its states can read both.
        if (fsm)
        {
            GameObject fp = GameObject.Instantiate(fsm.gameObject) as GameObject;
            PlayMakerFSM fd = fp.GetComponent<PlayMakerFSM>();
            fd.SetLocalGameObject("v_User", p.gameObject);
            fd.SetLocalObject("v_Item", this);
            fd.SendEvent("PLAYER_USEITEM");

            return fd;
        }
        return null;
    }

    public virtual string GetTypeString()
    {
        return "无";
    }

    /// <summary>
    /// 在非战斗状态下装入背包时
    /// </summary>
    public virtual void OnInertBag()
    {
    }

    /// <summary>
    /// 在非战斗状态下离开背包时
    /// </summary>
    public virtual void OnExitBag()
    {
    }

    /// <summary>
    /// 穿上或物品状态时
    /// <para>不管人</para>
    /// </summary>
    public virtual void OnPutOn()
    {
        // Only the bag count changes here; attribute changes live in subclass overrides such as
        // ItemEquipData's, which then call base.
        Singleton<Team>.Get.bag.Dec(ID);
    }

    /// <summary>
    /// 穿上或物品状态时
    /// </summary>
    public virtual void OnPutOn(Player p)
    {
        // Player overloads forward to the parameterless hook, so overriding either form still
        // reaches the bag update.
        OnPutOn();
    }

    /// <summary>
    /// 脱下或物品状态时
    /// <para>不管人</para>
    /// </summary>
    public virtual void OnTakeOff()
    {
        // Returns exactly one unit under the 返包 reason, mirroring the single Dec in OnPutOn.
        Singleton<Team>.Get.bag.Insert(ID, 1, Bag.Resean.返包);
    }

    /// <summary>
    /// 脱下或物品状态时
    /// </summary>
    public virtual void OnTakeOff(Player p)
    {
        OnTakeOff();
    }

    public virtual string GetContent()
    {
        return string.Format("<color=cyan>【{0}】</color>\n{1}", GetTypeString(), Content);
    }
}
