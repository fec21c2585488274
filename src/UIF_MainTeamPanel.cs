/*
 * Team panel: Awake sets up the page group and binds the quest, history and biography views to the
 * TeamQuest, TeamFinish and Biography children.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_MainTeamPanel : MainBase
{
    //队伍任务，队友经历，角色传记

    PageGroup _pages;

    TeamQuestView _questView = new TeamQuestView();
    TeamHistoryView _historyView = new TeamHistoryView();
    TeamBiographyView _biographyView = new TeamBiographyView();

    void Awake()
    {
        Transform tr = transform;

        _pages = tr.Find("PageBts").GetComponent<PageGroup>();
        _pages.Init();

        _questView.Init(tr.Find("TeamQuest"));
        _historyView.Init(tr.Find("TeamFinish"));
        _biographyView.Init(tr.Find("Biography"));
    }
}
