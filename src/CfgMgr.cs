/*
 * Builds an integer-keyed lookup over the assets assigned in m_Items and answers typed queries
 * against it. Init must run before any query: it wraps each asset in a Node that casts it to every
 * supported kind up front. The Query methods then read the matching field, returning null for an
 * unknown id or for an asset of another kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



// 用来存储 游戏中字典对应关系
public class CfgMgr : ScriptableObject
{
    /// <summary>
    ///  说明
    /// </summary>
    public string 注释;

    [Header("数据项列表")]
    public Item[] m_Items;

    //这个字典要根据各种关系能拿到一个字典值
    private Dictionary<int, Node> _nodes = new Dictionary<int, Node>();

    [Serializable]
    public class Item
    {
        public int id;
        public UnityEngine.Object data;

        public Item(int id, UnityEngine.Object data){
            this.id = id;
            this.data = data;
        }
    }

    public class Node//dictionary 字典节点
    {
        public ItemData idata;
        public IBuffData bdata;
        public GameObject go;
        public Player player;
        public SkillNode skill;
        public Node(UnityEngine.Object obj)
        {
            // Each as-cast yields null when the asset is not that type, so a Node fills the fields
            // that fit and leaves the rest null.
            idata   = obj as ItemData;
            bdata   = obj as IBuffData;
            go      = obj as GameObject;
            if (go)
            {
                player  = go.GetComponent<Player>();
                skill   = go.GetComponent<SkillNode>();
            }
                
        }
    }

    public void Init()//好几个小工具(数据集合)加载到一个字典中
    {
        // Dictionary.Add throws on a repeated id, so ids in m_Items must be unique and Init cannot
        // run twice on one instance.
        for (int i = 0; i < m_Items.Length; ++i)
            _nodes.Add(m_Items[i].id, new Node(m_Items[i].data));
    }

    // 用物品ID 获取物品数据对象
    public ItemData QueryItem(int id)
    {
        Node n = null;
        _nodes.TryGetValue(id, out n);
        return n != null ? n.idata : null;
    }

    // 用buff物品数据对象
    public IBuffData QueryBuffer(int id)
    {
        Node n = null;
        _nodes.TryGetValue(id, out n);
        return n != null ? n.bdata : null;
    }

    // 用主角色ID 获取对应角色gameobject
    public GameObject QueryPlayerShow(int id)
    {
        Node n = null;
        _nodes.TryGetValue(id, out n);
        return n != null ? n.go : null;
    }

    // 用技能ID 获取对应技能
    public SkillNode QuerySkill(int id)
    {
        Node n = null;
        _nodes.TryGetValue(id, out n);
        return n != null ? n.skill : null;
    }
}
