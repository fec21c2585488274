/*
 * A chest in the scene. When opened, it gives its m_Items to the player, either scattered as
 * pickups above it or added straight to the team bag, then grants optional experience and records
 * m_EventID in ResMgr.gevent. Once that event is recorded, later opens do nothing and Start shows
 * the "opened" animation. An m_EventID of 0 or less is never recorded, so such a chest gives its
 * contents on every open.
 */
using UnityEngine;

/// <summary>
/// 存储箱
/// </summary>

public class Box : MonoBehaviour
{
    [Tooltip("事件ID")]
    public int m_EventID;
    public bool m_NotifyParent;
    [Tooltip("爆到地上")]
    public bool m_bExplode;
    [Tooltip("随机数量")]
    public bool m_bRandNum;
    [Tooltip("物品列表")]
    public Node[] m_Items;

    [Tooltip("经验")]
    public ExpType m_ExpType;
    public int m_Exp;

    [System.Serializable]
    public class Node
    {
        public ItemData idata;
        public int num;
    }

    void Start()
    {
        if (m_EventID > 0 && ResMgr.gevent.Contains(m_EventID))
        {
            Animation anim = GetComponent<Animation>();
            if (anim) anim.Play("opened");
        }
    }

    public void OnOpen()
    {
        DbgOpen();

        //已开启, 直接返回
        if (m_EventID > 0 && ResMgr.gevent.Contains(m_EventID))
            return;

        if(m_bExplode)
        {
            foreach (Node n in m_Items)
                BaseFun.Explode(transform.position + new Vector3(0,1.5f,0), n.idata, GetNum(n.num));
        }
        else
        {
            foreach(Node n in m_Items)
                Singleton<Team>.Get.bag.Add(n.idata, GetNum(n.num));
        }

        //增加经验
        if(m_Exp > 0)
            Singleton<Team>.Get.AddExp(GetNum(m_Exp), -1, m_ExpType);

        //事件发生
        if (m_EventID > 0 && !ResMgr.gevent.Contains(m_EventID))
        {
            ResMgr.gevent.Add(m_EventID);
            Transform patrans = transform.parent;
            // The parent's PlayMaker FSM gets PLAYER_JIAOHU only on the first open, and only when
            // m_NotifyParent is set and a parent exists.
            if (m_NotifyParent && patrans)
            {
                PlayMakerFSM fsm = patrans.GetComponent<PlayMakerFSM>();
                if(fsm) fsm.SendEvent("PLAYER_JIAOHU");
            }
        }
    }

    int GetNum(int num)
    {
        // The luck rate is always computed but only used when m_bRandNum is set: num 10 at rate
        // 1.5 gives 15, kept within 1..99. Otherwise num is returned unscaled and unclamped.
        int v = (int)(num * BaseFun.GetLuckyRate(ResMgr.curCtrlPlayer));
        v = Mathf.Clamp(v, 1, 99);
        return m_bRandNum ? v : num;
    }

    #region 调试
    public bool _DbgGetAll;
    public int _DbgNum = 99;
    void DbgOpen()
    {
    }
    #endregion
}
