/*
 * Team overview page made of three subviews: record counters, craft-skill values and the two
 * battle members after the first. Init looks up each subview by child name, and SetData pushes to
 * all three, ignoring calls made before Init or with a null player. The record and attribute
 * subviews read team-wide values from Team.Get and not from the player passed in. Only the member
 * view uses that player, as the one to bring into battle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// A plain object, not a component; its owner has to call Init and SetData itself.
/// </summary>
public class TeamAttrView : IView
{
    bool bInit = false;
    RecordView recordView = new RecordView();
    AttrView attrView = new AttrView();
    MemberView memberView = new MemberView();
    public void Init(Transform tr)
    {
        bInit = true;
        recordView.Init(tr.Find("Record"));
        attrView.Init(tr.Find("Attr"));
        memberView.Init(tr.Find("Member"));
    }

    public void SetData(Player p)
    {
        if (bInit && p)
        {
            recordView.SetData(p);
            attrView.SetData(p);
            memberView.SetData(p);
        }
    }

    /// <summary>
    /// Shows team-wide battle and collection counters; the Player argument is not read.
    /// </summary>
    class RecordView : IView
    {
        Text _tDeathCount;
        Text _tKillCount;
        Text _tCombo;
        Text _tQuest;
        Text _tSpecial;
        Text _tLingHun;
        Text _tShouYuan;

        public void Init(Transform tr)
        {
            _tDeathCount = tr.Find("DeathCount/Text").GetComponent<Text>();
            _tKillCount = tr.Find("KillCount/Text").GetComponent<Text>();
            _tCombo = tr.Find("Combo/Text").GetComponent<Text>();
            _tQuest = tr.Find("Finish/Text").GetComponent<Text>();
            _tSpecial = tr.Find("Special/Text").GetComponent<Text>();
            _tLingHun = tr.Find("LingHun/Text").GetComponent<Text>();
            _tShouYuan = tr.Find("ShouYuan/Text").GetComponent<Text>();
        }

        public void SetData(Player p)
        {
            _tDeathCount.text = Team.Get.m_DeathCount.ToString();
            _tKillCount.text = Team.Get.m_KillCount.ToString();
            _tCombo.text = Team.Get.m_MaxCombo.ToString();
            // The P format multiplies by 100, so a finishCount of 37 becomes 0.37 and shows as
            // 37.00% (the exact form follows the current culture).
            _tQuest.text = string.Format("{0:P2}", Team.Get.quest.finishCount / 100f);
            // P2 multiplies the returned value by 100, so 0.5 shows as 50.00%.
            _tSpecial.text = string.Format("{0:P2}", Team.Get.bag.SpecialPercent());
            _tLingHun.text = Team.Get.m_LingHunCount.ToString();
            _tShouYuan.text = Team.Get.m_ShouYuanCount.ToString();
        }
    }

    /// <summary>
    /// Shows seven team-wide skill values. Each field pairs with the child found for it in Init,
    /// not with a field of the same name on Team.
    /// </summary>
    class AttrView : IView
    {
        Text _gj;
        Text _dy;
        Text _cj;
        Text _yl;
        Text _sh;
        Text _xx;
        Text _qi;

        public void Init(Transform tr)
        {
            _gj = tr.Find("GongJiang/Text").GetComponent<Text>();
            _dy = tr.Find("DanYao/Text").GetComponent<Text>();
            _cj = tr.Find("JiuCha/Text").GetComponent<Text>();
            _yl = tr.Find("YinYue/Text").GetComponent<Text>();
            _sh = tr.Find("ShuHua/Text").GetComponent<Text>();
            _xx = tr.Find("ZhanBuXingXiang/Text").GetComponent<Text>();
            _qi = tr.Find("ShouTan/Text").GetComponent<Text>();
        }

        public void SetData(Player p)
        {
            _gj.text = Team.Get.m_NengGong.ToString();
            _dy.text = Team.Get.m_DanYao.ToString();
            _cj.text = Team.Get.m_ChaJiu.ToString();
            _yl.text = Team.Get.m_YinLv.ToString();
            _sh.text = Team.Get.m_ShuHua.ToString();
            _xx.text = Team.Get.m_ZhanXing.ToString();
            _qi.text = Team.Get.m_Qi.ToString();
        }
    }
    /// <summary>
    /// Shows battle slots 1 and 2 of the ordered battle list; slot 0 is not shown here.
    /// </summary>
    class MemberView : IView
    {
        Text _mem1;
        Text _mem2;
        Player _curPlayer;

        public void Init(Transform tr)
        {
            _mem1 = tr.Find("Member1").GetComponent<Text>();
            _mem2 = tr.Find("Member2").GetComponent<Text>();

            tr.Find("Member1/Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                SwitchPlayer(1);
            });

            tr.Find("Member2/Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                SwitchPlayer(2);
            });

            // Runs before any SetData, so the labels are filled from the team alone at start.
            Refrash();
        }

        public void SetData(Player p)
        {
            _curPlayer = p;
            Refrash();
        }

        /// <summary>
        /// Does nothing if the current player is already in battle. Otherwise, the member at the
        /// clicked slot is rested if that slot exists, the current player is made active and the
        /// labels are redrawn. For example, with battle list [A, B], clicking slot 2 rests nobody
        /// and only activates the current player.
        /// </summary>
        void SwitchPlayer(int index)
        {
            if (Team.Get.IsInBattle(_curPlayer))
                return;
            List<Player> ps = Team.Get.QueryOrderedBattle();
            if (index < ps.Count)
            {
                Team.Get.Rest(ps[index]);
            }
            Team.Get.Active(_curPlayer);
            Refrash();
        }

        void Refrash()
        {
            List<Player> ps = Team.Get.QueryOrderedBattle();
            // An empty slot shows 无 and not a name and level.
            if (ps.Count > 1)
            {
                _mem1.text = BaseFun.FormatRoleInfo(ps[1].data.Name, ps[1].m_CurAttr.level);
            }
            else
                _mem1.text = "无";

            if (ps.Count > 2)
            {
                _mem2.text = BaseFun.FormatRoleInfo(ps[2].data.Name, ps[2].m_CurAttr.level);
            }
            else
                _mem2.text = "无";
        }
    }
}
