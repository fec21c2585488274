/*
 * Builds a scrollable list of the bound player's skills of one main type by cloning a hidden
 * template row for each skill. Refresh only bumps a counter, and the next Update sees it differ
 * from its backup and rebuilds the rows. After that, every frame each Node repaints its icon and
 * name from its skill. Selecting a row sends its skill upward as "OnSelSkill". Get attaches the
 * component to the scroll rect's content and runs Init once, and SetPlayer and filter are read
 * only when a rebuild runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
public class SkillList : UIBehaviour, IPage
{
    private ScrollRect _sr;
    Player _bindPlayer;
    public ISkill.MainType filter { get; set; }
    /// <summary>
    /// Takes the content's first child as the row template, wires its button with no data and hides
    /// it. It then moves the template up to the content's parent, so InitShow can clear every child
    /// of the content without destroying it.
    /// </summary>
    private void Init(ScrollRect sr)
    {
        _bindPlayer = null;
        _sr = sr;
        RectTransform tr = _sr.content;
        m_pTemplate = tr.GetChild(0);
        CheckButton.Get(m_pTemplate.Find("Button").GetComponent<Button>(), null);
        m_pTemplate.gameObject.SetActive(false);
        m_pTemplate.SetParent(m_pTemplate.parent.parent);
        m_pTemplate.name = "ItemTemplate";

        // Both counters start equal, so nothing is built until Refresh is called.
        m_RefrashCountBak = 0;
        m_RefrashCount = 0;
    }
    private void InitShow()
    {
        // Copying the count first marks the request as handled, so several Refresh calls made
        // before one Update cause a single rebuild.
        m_RefrashCountBak = m_RefrashCount;
        RectTransform tr = _sr.content;
        BaseFun.DestroyAllChild(tr);
        m_Nodes.Clear();
        // With no bound player the rows are cleared and the list stays empty.
        List<SkillNode> items = _bindPlayer ? _bindPlayer.m_Skill.QuerySkills(filter) : null;
        if (items != null && items.Count > 0)
        {
            List<SkillNode> lts = items;
            items = new List<SkillNode>();
            lts.ForEach(x =>
            {
                // Skills whose slot type is 集气 are left out of the list.
                if (x.m_Type != ISkill.SlotType.集气)
                    items.Add(x);
            });
        }
        if (items != null && items.Count > 0)
        {
            // The content's height is set from the item count before the rows are added.
            BaseFun.SetHgtByGridGroup(tr.GetComponent<RectTransform>(), tr.GetComponent<GridLayoutGroup>(), items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                ISkill data = items[i];
                string tempName = string.Format("Item ({0})", i);
                Transform obj = Instantiate(m_pTemplate);
                obj.name = tempName;
                obj.SetParent(tr);
                obj.gameObject.SetActive(true);
                obj.localScale = Vector3.one;
                CheckButton db = CheckButton.Get(obj.Find("Button").GetComponent<Button>(), data);
                m_Nodes.Add(db, new Node(db, obj, data));
            }
            // After a rebuild the first key of m_Nodes is selected, which also sends its skill
            // upward.
            if (items.Count > 0)
            {
                ExScrollRect.Get(_sr).SetProgressBar(0.0f);
                OnDragButtonSelected(m_Nodes.Keys.First());
            }
            else
            {
                m_Sel = null;
            }
        }
    }
    /// <summary>
    /// Maps each row's CheckButton to its Node, so a selected button can be traced back to its
    /// skill.
    /// </summary>
    Dictionary<CheckButton, Node> m_Nodes = new Dictionary<CheckButton, Node>();

    private bool CheckStatus(ISkill item)
    {
        return item.GetValid(_bindPlayer);
    }

    private void Update()
    {
        if (m_RefrashCountBak != m_RefrashCount)
        {
            InitShow();
        }

        // Repainting every frame lets icon or name changes on a skill show up without a rebuild.
        foreach (Node e in m_Nodes.Values)
        {
            e.Update();
        }
    }
    CheckButton m_Sel;
    Transform m_pTemplate;
    int m_RefrashCount;
    int m_RefrashCountBak;
    private class Node
    {
        CheckButton db;
        Image iconSprite;
        Text nameText;
        ISkill pdata;
        public ISkill data { get { return pdata; } }
        public Node(CheckButton db, Transform tr, ISkill data)
        {
            this.db = db;
            this.iconSprite = tr.Find("Button/Icon").GetComponent<Image>();
            this.nameText = tr.Find("Button/Name").GetComponent<Text>();
            this.pdata = data;
        }
        public void Update()
        {
            iconSprite.sprite = data.Icon;
            nameText.text = data.Name;
        }
    }
    /// <summary>
    /// Only requests a rebuild; InitShow runs on the next Update while the object is active.
    /// </summary>
    private void Refresh()
    {
        m_RefrashCount++;
    }
    /// <summary>
    /// A null button is ignored. The previous selection is told which button replaced it before the
    /// new one is selected. A button without a node is logged as an error, and its skill is not
    /// sent.
    /// </summary>
    private void OnDragButtonSelected(CheckButton p)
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
                SendMessageUpwards("OnSelSkill", m_Nodes[p].data);
            }
            else
                Debug.LogError("技能列表中不存在选中的技能:" + p, p);
        }
    }
    /// <summary>
    /// Does nothing when the button's bound data is not an ISkill; otherwise the skill opens its
    /// confirm box, given this list's GameObject.
    /// </summary>
    private void OnDragButtonClicked(CheckButton p)
    {
        ISkill d = p.bindData as ISkill;
        if (d)
        {
            d.ConfirmBox(this.gameObject);
        }
    }
    public static SkillList Get(ScrollRect go)
    {
        SkillList d = go.content.GetComponent<SkillList>();
        if (!d)
        {
            d = go.content.gameObject.AddComponent<SkillList>();
            d.Init(go);
        }
        return d;
    }

    /// <summary>
    /// Activating first matters because Update, which performs the requested rebuild, runs only
    /// while the object is active.
    /// </summary>
    void IPage.Show()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    void IPage.Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only stores the player; the rows change at the next Refresh.
    /// </summary>
    public void SetPlayer(Player p)
    {
        _bindPlayer = p;
    }
}
