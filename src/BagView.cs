/*
 * Lists bag items in a scroll view as clones of a template row, keeping only items that pass the
 * type, subtype and player-status filters, sorted by SortID. Get attaches the component to a
 * ScrollRect's content and runs Init once, which takes the content's first child as a hidden
 * template. Show, Refrash and SetData only bump a counter, and the next Update rebuilds the list
 * through InitShow when that counter differs from its backup; every frame, each row's icon, name
 * and count are then refreshed. Child CheckButtons report hover and click with SendMessageUpwards.
 * Hover becomes a single selection, forwarded upward as OnSelItem. Click opens a menu whose
 * choices send OnItemPuton, OnItemUse or OnItemShortcut upward.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class BagView : UIBehaviour, IPage 
{
    ScrollRect _sr;
    CheckButton m_Sel;
    Transform m_pTemplate;
    private ItemData m_SelectItem;
    /// <summary>
    /// A rebuild is pending while this differs from m_RefrashCountBak; InitShow copies it into the
    /// backup first, so several requests in one frame cause a single rebuild.
    /// </summary>
    private int m_RefrashCount;
    private int m_RefrashCountBak;

    #region visitor
    /// <summary>
    /// Rebuilt on every InitShow; SetSel picks a row by its position in this map's key list.
    /// </summary>
    private Dictionary<CheckButton, Node> m_Nodes = new Dictionary<CheckButton, Node>();
    #endregion

	#region IPage
	void IPage.Hide()
	{
		gameObject.SetActive(false);
	}

	void IPage.Show()
	{
		gameObject.SetActive(true);
        m_RefrashCount++;
	}
	#endregion

    /// <summary>
    /// 显示的物品
    /// </summary>
    public List<int> itemset { get; set; }
    /// <summary>
    /// 过滤状态的玩家
    /// </summary>
    public Player statusfilter { get; set; }
    /// <summary>
    /// 过滤物品类型
    /// </summary>
    public HashSet<int> filter { get; set; }
    /// <summary>
    /// 分类
    /// </summary>
    public HashSet<int> subfilter { get; set; }
    
    /// <summary>
    /// The template is bound with no data and hidden. It is moved up beside the content, out of the
    /// children that InitShow destroys on each rebuild, so it survives to be cloned again.
    /// </summary>
    void Init(ScrollRect sr)
    {
        _sr = sr;
        RectTransform rt = _sr.content;
        m_pTemplate = rt.GetChild(0);
        CheckButton.Get(m_pTemplate.Find("Button").GetComponent<Button>(), null);
        m_pTemplate.gameObject.SetActive(false);
        m_pTemplate.SetParent(m_pTemplate.parent.parent);
        m_pTemplate.name = "ItemTemplate";
        m_RefrashCountBak = 0;
        m_RefrashCount = 0;
    }

    void InitShow()
    {
        m_RefrashCountBak = m_RefrashCount;
        RectTransform rt = _sr.content;
        // Destroys every existing row; the template is no longer under the content, so it is kept.
        BaseFun.DestroyAllChild(rt, false);

        // Empty entries are cleared from the bag before its keys are read, so an empty entry
        // cannot produce a row.
        Singleton<Team>.Get.bag.ClearEmpty();

        // With no itemset given, every key in the bag's items is listed.
        var set = itemset != null ? itemset : new List<int>(Singleton<Team>.Get.bag.items.Keys);
        var items = new List<ItemData>();
        set.ForEach((id) => 
        {
            var item = ResMgr.QueryItem(id);
            // Ids that QueryItem cannot resolve are skipped, and currency items are never listed.
            if (null != item && item.MainType != ItemData.iType.货币类)
            {
                // A null filter or subfilter means no restriction on that field.
                bool bFit = null == filter || filter.Contains((int)item.MainType);
                bool bCatagory = (null == subfilter) || subfilter.Contains(item.subType);
                var stateOK = item.CheckStatus(statusfilter);
                if (bFit && bCatagory && stateOK)
                {
                    items.Add(item);
                }
            }
        });
        // Orders rows by ascending SortID.
        items.Sort((a, b)=>{
            return a.SortID > b.SortID ? 1 : (a.SortID < b.SortID ? -1 : 0);
        });
        // Sizes the content for items.Count grid cells before the rows are spawned.
        BaseFun.SetHgtByGridGroup(
             rt.GetComponent<RectTransform>(),
             rt.GetComponent<GridLayoutGroup>(),
              items.Count);
        
        m_Nodes.Clear();
        // Falls back to the first row when m_SelectItem is not in the new list; with no rows,
        // SetSel(0) fails its range check and clears the selection.
        int deselIdx = 0;
        for (int i=0; i<items.Count; ++i)
        {
            var data = items[i];
            var name = string.Format("Item ({0})", i);
            Transform t = UnityEngine.Object.Instantiate(m_pTemplate);
            t.name = name;
            t.SetParent(rt);
            t.gameObject.SetActive(true);
            t.localScale = Vector3.one;
            var db = CheckButton.Get(t.Find("Button").GetComponent<Button>(), data);
            m_Nodes.Add(db, new Node(db, t, data));
            if (data == m_SelectItem)
            {
                deselIdx = i;
            }
        }

        // The requested item applies to this rebuild only; later rebuilds go back to the first row
        // unless SelectItem is called again.
        m_SelectItem = null;
        SetSel(deselIdx);
    }
	
	bool CheckStatus(ItemData item)
	{
        return item.GetValid(statusfilter);
	}

	/// <summary>
	/// The rebuild runs before the row updates, so new rows are filled in the same frame. Counts
	/// are read from the bag every frame, so they follow bag changes without a rebuild.
	/// </summary>
	void Update()
	{
        if (m_RefrashCountBak != m_RefrashCount)
        {
            InitShow();
        }
        
        foreach (var n in m_Nodes.Values)
        {
            n.Update();
        }
	}
	
	/// <summary>
	/// Hover target from a child CheckButton. The old selection is re-enabled before the new one is
	/// disabled, so only one row stays non-interactable. A button that is not in m_Nodes is still
	/// selected, but nothing is sent upward.
	/// </summary>
	void OnDragButtonSelected(CheckButton p)
	{
		if (p)
		{
			if (m_Sel)
			{
				m_Sel.OnDeselect(p);
			}
			m_Sel = p;
			m_Sel.OnSelect();
            if (m_Nodes.ContainsKey(p))
            {
                SendMessageUpwards("OnSelItem", m_Nodes[p].data);
            }
            else
            {
                Debug.LogError("物品列表中不存在选中的物品:" + p + " " + p.transform.parent.name, p);
            }
		}
	}
	
	/// <summary>
	/// The menu depends on the main type; any other main type does nothing.
	/// </summary>
	void OnDragButtonClicked(CheckButton p)
	{
        ItemData item = p.bindData as ItemData;
        switch (item.MainType)
        {
            case ItemData.iType.装备类:
            case ItemData.iType.法宝类:
                {
                    EquipMenu(item);
                }
                break;
            case ItemData.iType.药品类:
                {
                    DrugMenu(item);
                }
                break;
            case ItemData.iType.特殊类:
                {
                    UseMenu(item);
                }
                break;
        }
	}

    void EquipMenu(ItemData item)
    {
        // Each label matches the action at the same index; the last entry closes the menu without
        // an action.
        ResMgr.MenuBox( new[] {"装备", "取消"},
            new System.Action[] { 
                ()=>{ SendMessageUpwards("OnItemPuton", item);},
                ()=>{  }
            }, false);
    }

    void DrugMenu(ItemData item)
    {
        ItemDrugData drug = item as ItemDrugData;
        // Drugs of subtype 0 or 1 also offer the shortcut bar; every other subtype only offers
        // use.
        switch (drug.subType)
        {
            case 0:
            case 1:
                {
                    ResMgr.MenuBox(new[] { "使用", "放入快捷栏", "取消" },
                        new System.Action[] { 
                        ()=>{ SendMessageUpwards("OnItemUse", item);},
                        ()=>{ SendMessageUpwards("OnItemShortcut", item); },
                        ()=>{  }
                    }, false);
                }
                break;
            default:
                {
                    ResMgr.MenuBox(new[] { "使用", "取消" },
                        new System.Action[] { 
                            ()=>{ SendMessageUpwards("OnItemUse", item); },
                            ()=>{ }
                        }, false);
                }
                break;
        }
    }

    void UseMenu(ItemData item)
    {
        ItemSpeData spe = item as ItemSpeData;
        // Special items of subtype 0 get no menu at all.
        if (spe.subType != 0)
        {
            ResMgr.MenuBox(new[] { "使用", "取消" },
               new System.Action[] { 
                    ()=>{ SendMessageUpwards("OnItemUse", item); },
                    ()=>{ }
                }, false);
        }
    }

    /// <summary>
    /// Only requests a rebuild; Update does the work, and Update does not run while the view is
    /// hidden.
    /// </summary>
    public void Refrash()
    {
        m_RefrashCount++;
    }

    public void SetData(Player p)
    {
        statusfilter = p;
        Refrash();
    }

    /// <summary>
    /// Scrolls so that row idx sits at idx / count of the list (for example, row 3 of 10 gives
    /// 0.3), then selects it. An out-of-range index, or an inactive view, clears the selection
    /// instead.
    /// </summary>
    public void SetSel(int idx)
    {
        if (idx >= 0 && isActiveAndEnabled && m_Nodes.Count > idx)
        {
            ExScrollRect.Get(_sr).SetProgressBar((float)idx / m_Nodes.Count);//滚动到idx项
            OnDragButtonSelected(m_Nodes.Keys.ToList()[idx]);
        }
        else
        {
            if (m_Sel)
            {
                m_Sel.OnDeselect(null);
            }
            m_Sel = null;
        }
    }

    /// <summary>
    /// Only stored; it takes effect at the next rebuild, so call it before Refrash or Show.
    /// </summary>
    public void SelectItem(ItemData item)
    {
        m_SelectItem = item;
    }

    /// <summary>
    /// Init runs only when the component is first added, so the template is taken from the content
    /// just once.
    /// </summary>
    static public BagView Get(ScrollRect go)
    {
        var p = go.content.GetComponent<BagView>();
        if (!p)
        {
            p = go.content.gameObject.AddComponent<BagView>();
            p.Init(go);
        }
        return p;
    }

    /// <summary>
    /// Caches the Icon, Name and Num widgets under the row's Button child, so Update avoids Find
    /// calls each frame.
    /// </summary>
    private class Node
    {
        public Node(CheckButton db, Transform tr, ItemData data)
        {
            _db = db;
            _pdata = data;
            _icon = tr.Find("Button/Icon").GetComponent<Image>();
            _name = tr.Find("Button/Name").GetComponent<Text>();
            _num = tr.Find("Button/Num").GetComponent<Text>();
        }

        private CheckButton _db;
        private Image _icon;
        private Text _name;
        private Text _num;
        private ItemData _pdata;
        public ItemData data
        {
            get
            {
                return _pdata;
            }
        }

        public void Update()
        {
            _icon.sprite = data.Icon;
            _name.text = data.Name;
            int num = Singleton<Team>.Get.bag.ItemCount(data.ID);
            _num.text = num.ToString();
        }
    }
}
