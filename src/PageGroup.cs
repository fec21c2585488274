/*
 * Runs a tab group. Each Node pairs a button with a panel and gets a PageButton, and clicks arrive
 * in OnPageButtonClicked through SendMessageUpwards. Init binds the configured nodes, hides every
 * panel and selects the first one, so the array must hold at least one node. SelPage, Refrash and
 * the click handler call Init on first use if it has not run.
 */
using UnityEngine;

public class PageGroup : MonoBehaviour {
	[System.Serializable]
	public class Node{
		public UnityEngine.UI.Button button;
		public GameObject panel;
		[HideInInspector]
		public PageButton page;
	}
	[SerializeField]
	[Tooltip("分页卡配置项")]
	Node[] m_Pages;

    PageButton m_SelPage;
    bool _bInit = false;

    /// <summary>
    /// 是否包含某个分页卡
    /// </summary>
	public bool Contain(PageButton p){
		foreach (Node n in m_Pages) 
			if (n.page == p)
				return true;
		return false;
	}

    /// <summary>
    /// 使用子物体初始化
    /// </summary>
    public void InitByChild()
    {
        Transform aTran = this.transform;
        // Nodes built from children have no panel, so their pages only toggle the button's
        // interactability, and nothing is hidden or selected here.
        m_Pages = new Node[aTran.childCount];

        for (int i = 0; i < aTran.childCount; i++)
        {
            Node aN = new Node();
            aN.button = aTran.GetChild(i).GetComponent<UnityEngine.UI.Button>();
            m_Pages[i] = aN;
            m_Pages[i].page = PageButton.Get(aN.button, aN.panel, i);
        }
        _bInit = true;
    }

    /// <summary>
    /// 使用预定义初始化
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < m_Pages.Length; i++ )
        {
            Node aN = m_Pages[i];
            aN.page = PageButton.Get(aN.button, aN.panel, i);
        }

        foreach(Node n in m_Pages)
            n.page.HideGO();

        m_SelPage = m_Pages[0].page;
        m_SelPage.OnSelect();

        _bInit = true;
    }


	void OnPageButtonClicked(object obj){
        if (!_bInit)
            Init();

		PageButton aPB = obj as PageButton;
		if (aPB) {
            // Clicking the button that is already selected skips the deselect, because OnDeselect
            // ignores its own button, and the page is simply selected again.
            if(m_SelPage)
                m_SelPage.OnDeselect(aPB);
            m_SelPage = aPB;
            m_SelPage.OnSelect();
        }
	}

    /// <summary>
    /// 通过序号使某分页卡被选中
    /// </summary>
    public void SelPage(int idx)
    {
        if (!_bInit)
            Init();

        if (idx < m_Pages.Length)
            OnPageButtonClicked(m_Pages[idx].page);
    }

    public void Reset()
    {
        m_SelPage = null;
        // Deselecting with null hides every panel and re-enables every button, so no page stays
        // selected until SelPage or a click.
        foreach (Node n in m_Pages)
            n.page.OnDeselect(null);
    }

    public void Refrash()
    {
        if (!_bInit)
            Init();

        if (m_SelPage)
            m_SelPage.OnSelect();
    }
}
