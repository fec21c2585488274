/*
 * Status menu hub: Awake sets up the page group and the drag role. Picking a page closes this
 * panel and then shows the matching main panel, while the 状态 page and any unknown index do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_MainStatusPanel : EscCloseBase
{
    enum PageIdx
    {
        状态, 装备, 技能, 物品, 队伍, 系统
    }

    PageGroup _pages;
    TradeDragRole _dragRole;

    void Awake()
    {
        Transform tr = transform;

        _pages = tr.Find("PageBts").GetComponent<PageGroup>();
        _pages.Init();

        _dragRole = tr.Find("RoleRect").GetComponentInChildren<TradeDragRole>();
        _dragRole.Init();
    }

    void OnPageSelected(PageButton p)
    {
        // GetIndex is matched against PageIdx order, so 物品 is index 3 and opens UI_MainBag.
        switch (p.GetIndex())      
        {
            case (int)PageIdx.物品:
                OnClose();
                ResMgr.UI_MainBag.Show();
                break;
            case (int)PageIdx.技能:
                OnClose();
                ResMgr.UI_MainSkill.Show();
                break;
            case (int)PageIdx.装备:
                OnClose();
                ResMgr.UI_MainEquip.Show();
                break;       
            case (int)PageIdx.队伍:
                OnClose();
                ResMgr.UI_MainTeam.Show();
                break; 
            case (int)PageIdx.系统:
                OnClose();
                ResMgr.UI_MainSys.Show();
                break;         
            default:
                break;
        }
    }
}
