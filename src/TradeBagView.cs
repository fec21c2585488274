/*
 * Lists bag items as a trade page for either selling or buying. Each entry is a Node that keeps
 * the item, its unit price and the owned count, turns grey when the trade can't be made, and opens
 * a buy or sell menu when clicked. Get adds the view to a ScrollRect's content once and runs Init,
 * which detaches the first content child as a hidden template. Every IPage.Show rebuilds the
 * entries through InitShow, from itemset or from the whole bag, filtered and sorted. Update
 * refreshes every frame, and selection and trade results are reported with SendMessageUpwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// 交易背包界面
/// </summary>
public class TradeBagView : UIBehaviour, IPage
{
	#region 内部实现

	/// <summary>
	///  单项物品
	/// </summary>
	private class Node
	{
		CheckButton						db = null;
		Image							iconSprite = null;
		Text							nameText = null;
		Text							numText = null;
		Text							priceText= null;
		ItemData						pdata = null;
		TradeType						_tt;

		int								_number = 0;
		int								_price = 0;

		public ItemData					data { get { return pdata; } }

		/// <summary>
		///  是否可交易
		/// </summary>
		public bool						valid { get {
			// Selling needs at least one owned unit; buying needs money for one unit at the
			// discounted price, so a balance of 99 at price 100 greys the entry.
			return _tt == TradeType.Sale ? _number > 0 : Singleton<Team>.Get.bag.money >= _price;
		} }

		/// <summary>
		/// 构造函数
		/// </summary>
		public Node(CheckButton db, Transform tr, ItemData data, TradeType tt, float discount)
		{
			this.db = db;
			this.pdata = data;
			this._number = 0;
			// Selling halves m_Price with integer division before the discount, and the +0.5
			// rounds to the nearest whole number. With m_Price 101 and discount 0.8, selling gives
			// 101/2=50, then 50*0.8+0.5=40.5, so 40; buying gives 101*0.8+0.5=81.3, so 81. The
			// discount is read only here, so a changed discount takes effect after the next
			// InitShow.
			this._price = (int)(((int)tt == (int)TradeType.Sale ? data.m_Price / 2 : data.m_Price) * discount + 0.5f);
			this._tt = tt;

			this.iconSprite = tr.FindChild("Button/Icon").GetComponent<Image>();
			this.nameText = tr.FindChild("Button/Name").GetComponent<Text>();
			this.priceText = tr.FindChild("Button/Price").GetComponent<Text>();
			this.numText = tr.FindChild("Button/Num").GetComponent<Text>();
			
		}

		public void Update()
		{
			// 数据更新
			this._number = Singleton<Team>.Get.bag.ItemCount(this.data.ID);

			// 刷新面板
			this.iconSprite.sprite = this.data.Icon;
			this.nameText.text = this.data.Name;
			this.nameText.color = !this.valid ? Color.gray : Color.white;

			this.priceText.text = "㉤ " + _price;
			this.priceText.color = !this.valid ? Color.gray : Color.white;

			this.numText.text = this._number.ToString();
			this.numText.color = !this.valid ? Color.gray : Color.white;
		}


		/// <summary>
		///  菜单
		/// </summary>
		/// <param name="num">默认个数</param>
		public void ShowMenu(int num)
		{
			if (_tt == TradeType.Sale)
			{
				// A sale can't exceed the owned count: a default of 5 with 3 owned offers x3.
				num = Mathf.Min(_number, num);
				ResMgr.MenuBox(new string[] { "出售x" + num.ToString(), "取消" },
				new Action[] { 
					()=>	{
							Singleton<Team>.Get.bag.Remove(this.data.ID, num);
							this.db.SendMessageUpwards("OnSailItem", num * _price);
						},
					()=>	{ }
				}, false);
			}
			else
			{
				switch (this.data.MainType)
				{
					case ItemData.iType.装备类:
						// Equipment is always bought one at a time, whatever the default count.
						num = 1;
						break;

					default:
						// Caps the count at what the money buys; money 250 at price 100 gives 2. A
						// price of zero caps nothing.
						num = _price > 0 ? Mathf.Min(Singleton<Team>.Get.bag.money / _price, num) : num;
						break;
				}
				ResMgr.MenuBox(new string[] { "购买x" + num.ToString(), "取消" },
				new Action[] { 
					()=>	{
							Singleton<Team>.Get.bag.Add(this.data, num, Bag.Resean.返包);
							// The item is added first, and then the total cost is sent upward to
							// OnBuyItem; no money is deducted here.
							this.db.SendMessageUpwards("OnBuyItem", num * _price);
						},
					()=>	{ }
				}, false);
			}
		}
	}

	ScrollRect _sr = null;
	CheckButton m_Sel = null;
	Transform m_pTemplate = null;

	Player _player = null;
	TradeType _tt;
	Dictionary<CheckButton, Node> m_Nodes = new Dictionary<CheckButton, Node>();
	

	#endregion

	#region IPage 接口

	/// <summary>
	/// 开启界面
	/// </summary>
	void IPage.Show()
	{
		// Rebuilding on each show applies any itemset, filter, subfilter or discount set since the
		// last show.
		gameObject.SetActive(true);
		this.InitShow();
		this.Refresh();
	}

	/// <summary>
	/// 隐藏界面
	/// </summary>
	void IPage.Hide()
	{
		gameObject.SetActive(false);
	}

	#endregion


	/// <summary>
	/// 指定物品列表(如果不设置则列出背包中的全部物品)
	/// </summary>
	public List<int> itemset { get; set; }

	/// <summary>
	/// 指定物品类型过滤器
	/// </summary>
	public HashSet<int> filter { get; set; }

	/// <summary>
	/// 子类型过滤器(附加在物品类型之后)
	/// </summary>
	public HashSet<int> subfilter { get; set; }

	/// <summary>
	/// 交易折扣
	/// </summary>
	public float discount { get; set; }

	/// <summary>
	/// 交易数量
	/// </summary>
	public int tradenumber { get; set; }

	/// <summary>
	/// 初始化界面
	/// </summary>
	private void Init(ScrollRect sr, TradeType tt)
	{
		// 初始化数据
		this._sr = sr;
		this._player = null;
		this._tt = tt;
		this.tradenumber = 1;
		this.discount = 1;

		// 生成列表框模板
		RectTransform content = this._sr.content;
		m_pTemplate = content.GetChild(0);
		CheckButton.Get(m_pTemplate.FindChild("Button").GetComponent<Button>());
		m_pTemplate.gameObject.SetActive(false);
		// Moving the template up to the content's parent keeps it out of the children that
		// InitShow destroys, while it stays available for Instantiate.
		m_pTemplate.SetParent(m_pTemplate.parent.parent);
		m_pTemplate.name = "ItemTemplate";

		// 刷新
		this.InitShow();
		this.Refresh();
	}

	/// <summary>
	/// 初始化显示
	/// </summary>
	private void InitShow()
	{
		// 清空列表
		RectTransform content = this._sr.content;
		for (int i = content.childCount - 1; i >= 0; i--)
		{
			// DestroyImmediate removes the old entries at once, so the content holds only the new
			// ones while the list is rebuilt in the same frame.
			GameObject.DestroyImmediate(content.GetChild(i).gameObject);
		}

		// 获取数据
		Singleton<Team>.Get.bag.ClearEmpty();
		// A set itemset is used as given, even for ids the bag doesn't hold; otherwise every id
		// left in the bag after ClearEmpty is listed.
		List<int> ids = this.itemset != null ? this.itemset : new List<int>(Singleton<Team>.Get.bag.items.Keys);
		List<ItemData> items = new List<ItemData>();
		ids.ForEach((id) => {
			ItemData item = ResMgr.QueryItem(id);
			// Items of type 货币类 are never listed; a null filter or subfilter accepts every main or
			// sub type.
			if (item.MainType != ItemData.iType.货币类)
			{
				bool validMain = this.filter == null || this.filter.Contains((int)item.MainType);
				bool validSub = this.subfilter == null || this.subfilter.Contains(item.subType);
				if (validMain && validSub)
				{
					items.Add(item);
				}
			}
		});
		items.Sort((a,b) => a.SortID > b.SortID ? 1 : (a.SortID < b.SortID ? -1 : 0));
		content.GetComponent<RectTransform>().SetHgtByGridGroup(content.GetComponent<GridLayoutGroup>(), items.Count);

		// 列表项
		m_Nodes.Clear();
		for (int i = 0; i < items.Count; ++i)
		{
			ItemData data = items[i];
			string name = string.Format("Item ({0})", i);
			Transform obj = GameObject.Instantiate(m_pTemplate);
			obj.name = name;
			obj.SetParent(content);
			obj.gameObject.SetActive(true);
			obj.localScale = Vector3.one;

			CheckButton db = CheckButton.Get(obj.FindChild("Button").GetComponent<Button>(), data);
			m_Nodes.Add(db, new Node(db, obj, data, _tt, discount));
		}

		// 标记物品
		if (this.isActiveAndEnabled && items.Count > 0)
		{
			// Only an active view with entries scrolls to the start and selects the first entry,
			// which also sends OnSelItem.
			ExScrollRect.Get(this._sr).SetProgressBar(0f);
			this.OnDragButtonSelected(m_Nodes.Keys.First());
		}
		else
		{
			m_Sel = null;
		}
	}

	private void Update()
	{
		this.Refresh();
	}

	private void Refresh()
	{
		foreach (Node n in m_Nodes.Values)
		{
			n.Update();
		}
	}

	private void OnDragButtonSelected(CheckButton p)
	{
		if (p)
		{
			if (m_Sel) m_Sel.OnDeselect(p);
			m_Sel = p;
			m_Sel.OnSelect();
			if (m_Nodes.ContainsKey(p))
				this.SendMessageUpwards("OnSelItem", (ItemData)m_Nodes[p].data);
			else
				Debug.LogError("物品列表中不存在选中的物品:" + p, p);
		}
	}

	private void OnDragButtonClicked(CheckButton p)
	{
		// Clicks on entries that aren't valid are ignored, so no menu opens for items that can't
		// be sold or afforded.
		if (m_Nodes.ContainsKey(p) && m_Nodes[p].valid)
		{
			ItemData data = p.bindData as ItemData;
			if (data)
			{
				m_Nodes[p].ShowMenu(this.tradenumber);
			}
		}
	}

	/// <summary>
	/// 获取面板
	/// </summary>
	public static TradeBagView Get(ScrollRect go, TradeType tt)
	{
		TradeBagView lstbox = go.content.GetComponent<TradeBagView>();
		// The view is created and initialised only once per content; later calls return the
		// existing view and ignore tt.
		if (!lstbox)
		{
			lstbox = go.content.gameObject.AddComponent<TradeBagView>();
			lstbox.Init(go, tt);
		}
		return lstbox;
	}

	public void SetData(Player p)
	{
		
	}
}
