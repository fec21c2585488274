/*
 * Lists every team member with a head image, a name and attribute readouts, and previews how a
 * selected item would affect each of them. Init, reached through the public Init or through
 * Refrash, takes a template row, clears the content and builds one Node per player. SetSelItem
 * then updates every Node. A player's button is enabled, and the item is passed to the attribute
 * strings, only when the item passes CheckStatus for that player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// 角色拖拽 -> 穿戴装备界面
/// </summary>
public class TradeDragRole : UIBehaviour
{
	/// <summary>
	/// 仅在选中后显示的属性
	/// </summary>
	private class Node
	{
		protected Player		pla = null;

		CheckButton				db = null;
		Image					headSprite = null;
		Text					nameText = null;
		/// <summary>
		/// Ten slots, but only eight are filled; Update skips the null ones.
		/// </summary>
		EquipAttrView.Node[]	m_Nodes = new EquipAttrView.Node[10];

		public Node(CheckButton db, Transform tr, Player data)
		{
			this.db = db;
			this.pla = data;
			this.headSprite = tr.Find("Head/Mask/Image").GetComponent<Image>();
			this.nameText = tr.Find("Name").GetComponent<Text>();
			this.m_Nodes[0] = new EquipAttrView.Node(AttrType.生命, tr.FindChild("HP"));
			this.m_Nodes[1] = new EquipAttrView.Node(AttrType.五行, tr.FindChild("WX"));
			this.m_Nodes[2] = new EquipAttrView.Node(AttrType.武术, tr.FindChild("STR"));
			this.m_Nodes[3] = new EquipAttrView.Node(AttrType.防御, tr.FindChild("DEF"));
			this.m_Nodes[4] = new EquipAttrView.Node(AttrType.命中, tr.FindChild("DEX"));
			this.m_Nodes[5] = new EquipAttrView.Node(AttrType.身法, tr.FindChild("ALG"));
			this.m_Nodes[6] = new EquipAttrView.Node(AttrType.吉运, tr.FindChild("Lucky"));
			this.m_Nodes[7] = new EquipAttrView.Node(AttrType.灵力, tr.FindChild("Spirituality"));
		}

		public void Update(ItemData item)
		{
			// A null item disables every player's button.
			bool canEquip = item ? item.CheckStatus(pla) : false;
			this.db.button.interactable = canEquip;

			// 模型
			this.headSprite.sprite = pla.data.headImage;

			// 属性
			this.nameText.text = pla.data.Name;
			string[] vaName, vaValue;
			if (canEquip)
			{
				// The item is passed to VarietyString only when this player can use it; otherwise
				// null is passed, the same as with no selection.
				pla.m_Equip.VarietyString(item as ItemEquipData, out vaName, out vaValue, BaseFun.GetOrignalString);
			}
			else
			{
				pla.m_Equip.VarietyString(null, out vaName, out vaValue, BaseFun.GetOrignalString);
			}
			
			foreach(var n in this.m_Nodes)
			{
				if(n != null) n.Show(vaName, vaValue);
			}
		}
	}

	

	ScrollRect _sr = null;
	CheckButton m_Sel = null;

	Dictionary<CheckButton, Node> m_Nodes = new Dictionary<CheckButton, Node>();

	private void Init(ScrollRect sr)
	{
		// 初始化数据
		this._sr = sr;
		this.m_Sel = null;

		// 生成列表框模板
		RectTransform content = this._sr.content;
		// A template already moved out by an earlier Init is looked up by this name next to the
		// content. If none is found, the first content child becomes the template and is moved out
		// and hidden, so the clearing loop below doesn't destroy it.
		Transform m_pTemplate = content.parent.Find("RoleTemplate (0)");
		if(null == m_pTemplate)
		{
			m_pTemplate = content.GetChild(0);
			CheckButton.Get(m_pTemplate.FindChild("Button").GetComponent<Button>());
			m_pTemplate.SetParent(m_pTemplate.parent.parent);
			m_pTemplate.gameObject.SetActive(false);
		}
		
		// 清空列表
		for (int i = content.childCount - 1; i >= 0; i--)
		{
			GameObject.DestroyImmediate(content.GetChild(i).gameObject);
		}

		// 直接设置数据
		List<Player> pls = Singleton<Team>.Get.QueryAllPlayer();
		// Rows are ordered by ascending player ID.
		pls.Sort((a, b) => a.data.ID > b.data.ID ? 1 : (a.data.ID < b.data.ID ? -1 : 0));
		content.GetComponent<RectTransform>().SetHgtByGridGroup(content.GetComponent<GridLayoutGroup>(), pls.Count);

		// 列表项
		m_Nodes.Clear();
		for (int i = 0; i < pls.Count; ++i)
		{
			Player data = pls[i];
			string name = string.Format("Role ({0})", i);
			Transform obj = GameObject.Instantiate(m_pTemplate);
			obj.name = name;
			obj.SetParent(content);
			obj.gameObject.SetActive(true);
			obj.localScale = Vector3.one;

			CheckButton db = CheckButton.Get(obj.Find("Button").GetComponent<Button>(), data);
			m_Nodes.Add(db, new Node(db, obj, data));
		}

		// Starts with no item, so every button is disabled and the attributes are shown without an
		// item.
		this.SetSelItem(null);
	}

	private void OnDragButtonSelected(CheckButton p)
	{

	}

	/// <summary>
	/// 双击回调
	/// </summary>
	/// <param name="p"></param>
	private void OnDragButtonClicked(CheckButton p)
	{

	}

	/// <summary>
	/// 选择物品后发生变化
	/// </summary>
	public void SetSelItem(ItemData item)
	{
		foreach (Node n in m_Nodes.Values)
		{
			n.Update(item);
		}
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void Refrash()
	{
		// Does nothing until Init has run and stored the ScrollRect.
		if(this._sr)
			Init(this._sr);
	}

	/// <summary>
	/// 初始化界面
	/// </summary>
	public void Init()
	{
		// The ScrollRect is looked up on this object or on its parents.
		ScrollRect sr = transform.GetComponentInParent<ScrollRect>();
		Init(sr);
	}
}
