/*
 * Binds on-screen buttons and keyboard keys to actions on ResMgr.curCtrlPlayer and keeps the panel
 * in step with that player each frame. Awake wires the buttons to OnKeyDown and fills _key2Fun,
 * which OnKeyDown reads once the Interr gate allows it. Update polls keys, but first calls
 * UpdateShow so that interactable states are current before they are read. UpdatePanel shows or
 * hides button groups from ResMgr.gevent flags, then UpdateSkillIcons sizes the backing bar from
 * what ended up visible. Show sets m_bShow, which gates all per-frame work.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗操作UI界面处理
/// </summary>
public class UIF_Skill : MonoBehaviour
{
    /// <summary>
    /// When false, Update returns at once, so neither key polling nor UpdateShow runs; Awake starts
    /// it true and Show changes it.
    /// </summary>
    private bool m_bShow;

    private Button m_PuGong;
    private Button m_Roll;
    private Button m_Skill1;
    private Button m_Skill2;
    private Button m_FaBao;
    private Button m_EatHp;
    private Text m_EatHpText;

    private Button m_EatJieYao;
    private Text m_EatJieYaoText;


    /// <summary>
    /// Backing strip behind the buttons; UpdateSkillIcons sets both its left offset and its width.
    /// </summary>
    private RectTransform m_BackBar;
    private UIF_Fade m_Fade;

    private Image m_ExpBar;

    /// <summary>
    /// Maps a JoyKey code to the player action it triggers; it is filled once in Awake, and
    /// Dictionary.Add throws if the same key is added twice.
    /// </summary>
    private Dictionary<KeyCode, System.Action> _key2Fun = new Dictionary<KeyCode, System.Action>();
    /// <summary>
    /// Any value other than KeyCode.None makes OnKeyDown ignore all input; it is set through
    /// Interr.
    /// </summary>
    private KeyCode _interrKey = KeyCode.None;

    void Awake()
    {
        var tr = transform;

        m_BackBar = tr.Find("BackBar").GetComponent<RectTransform>();

        //普攻键
        m_PuGong = tr.Find("PuGong/Button").GetComponent<Button>();
        // PuGong acts on press, and both release and the pointer leaving the button call
        // OnJiQiBreak, so a held press also ends when the pointer slides off.
        ExButton.Get(m_PuGong).onClickDown += (s) => { OnKeyDown(JoyKey.pugong); };
        ExButton.Get(m_PuGong).onClickUp += (s) => { ResMgr.curCtrlPlayer.OnJiQiBreak(); };
        ExButton.Get(m_PuGong).onExit += (s) => { ResMgr.curCtrlPlayer.OnJiQiBreak(); };
        _key2Fun.Add(JoyKey.pugong, () => { ResMgr.curCtrlPlayer.OnPuGongDown(); });

        //腾挪键
        m_Roll = tr.Find("Roll/Button").GetComponent<Button>();
        ExButton.Get(m_Roll).onClickDown += (s) => { OnKeyDown(JoyKey.roll); };
        _key2Fun.Add(JoyKey.roll, () => { ResMgr.curCtrlPlayer.OnRoll(); });

        //技能1键
        m_Skill1 = tr.Find("Skill1/Button").GetComponent<Button>();
        ExButton.Get(m_Skill1).onClickDown += (s) => { OnKeyDown(JoyKey.skill1); };
        _key2Fun.Add(JoyKey.skill1, () => { ResMgr.curCtrlPlayer.OnSkill1Down(); });

        //技能2键
        m_Skill2 = tr.Find("Skill2/Button").GetComponent<Button>();
        ExButton.Get(m_Skill2).onClickDown += (s) => { OnKeyDown(JoyKey.skill2); };
        _key2Fun.Add(JoyKey.skill2, () => { ResMgr.curCtrlPlayer.OnSkill2Down(); });

        //法宝技能键
        m_FaBao = tr.Find("FaBaoSkill/CDButton").GetComponent<Button>();
        ExButton.Get(m_FaBao).onClickDown += (s) => { OnKeyDown(JoyKey.fabao); };
        _key2Fun.Add(JoyKey.fabao, () => { ResMgr.curCtrlPlayer.OnFaBaDown(); });

        //使用药品，添加点击事件，
        m_EatHp = tr.Find("EatHp").GetComponent<Button>();
        // The drug and jieyao buttons use the standard onClick, which fires on release, while the
        // other buttons act on press through ExButton.
        m_EatHp.onClick.AddListener(() => { OnKeyDown(JoyKey.drug); });
        _key2Fun.Add(JoyKey.drug, OnEatHp);
        m_EatHpText = m_EatHp.transform.Find("Num").GetComponent<Text>();

        //使用结药，添加点击事件，
        m_EatJieYao = tr.Find("EatJieYao").GetComponent<Button>();
        m_EatJieYao.onClick.AddListener(() => { OnKeyDown(JoyKey.jieyao); });
        _key2Fun.Add(JoyKey.jieyao, OnEatJieYao);
        m_EatJieYaoText = m_EatJieYao.transform.Find("Num").GetComponent<Text>();

        //经验条
        m_ExpBar = tr.Find("Exp/ExpBar").GetComponent<Image>();

        // The fade component is added here and must exist before Show runs; UpdatePanel is called
        // only after every button and m_BackBar have been found, since it touches all of them.
        m_Fade = gameObject.AddComponent<UIF_Fade>();
        UpdatePanel();

        m_bShow = true;
    }

    void OnEatHp()
    {
        var player = ResMgr.curCtrlPlayer;
        if (player && player.drugCut)
        {
            player.drugCut.OnUse(player);
        }
    }

    void OnEatJieYao()
    {
        var player = ResMgr.curCtrlPlayer;
        if (player && player.jieyaoCut)
        {
            player.jieyaoCut.OnUse(player);
        }
    }

    /// <summary>
    /// Acts only for a player whose astate comes before ActionState.死亡动作 in the enum's order and
    /// who has a dartsCut.
    /// </summary>
    void OnDarts()
    {
        var player = ResMgr.curCtrlPlayer;
        if (player && player.astate < ActionState.死亡动作 && player.dartsCut)
        {
            player.dartsCut.OnUse(player);
        }
    }

    //CD技能图标更新
    bool CDSkillIcon(Button bt, SkillNode sk)
    {
        //技能都是解锁的
        bt.interactable = true;
        // Both the Icon and CD child images get the same sprite; alpha 0 hides them when there is
        // no skill, and nothing is deactivated.
        var icon = bt.transform.Find("Icon").GetComponent<Image>();
        {
            icon.sprite = sk != null ? sk.m_Icon : null;
            icon.color = icon.color.SetAlpha(sk != null ? 1 : 0);
        }

        var cd = bt.transform.Find("CD").GetComponent<Image>();
        {
            cd.sprite = sk != null ? sk.m_Icon : null;
            cd.color = cd.color.SetAlpha(sk != null ? 1 : 0);
        }

        // UpdateSkillIcons counts this return value, so a slot whose parent is hidden adds no
        // width.
        return bt.IsActive();
    }

    //技能图标更新
    bool SkillIcon(Button bt, SkillNode sk)
    {
        //技能都是解锁的
        bt.interactable = true;
        bt.image.sprite = sk != null ? sk.m_Icon : null;
        bt.image.color = bt.image.color.SetAlpha(sk != null ? 1 : 0);
        return bt.IsActive();
    }

    /// <summary>
    /// Unlike the skill variants, this leaves interactable alone; UpdateShow sets it from the bag
    /// count.
    /// </summary>
    bool ItemIcon(Button bt, ItemData item)
    {
        bt.image.sprite = item != null ? item.Icon : null;
        bt.image.color = bt.image.color.SetAlpha(item != null ? 1 : 0);
        return bt.IsActive();
    }

    void UpdateSkillIcons()
    {
        if (ResMgr.curCtrlPlayer)
        {
            // cw counts the item and fabao group, bw the skill group; a group with n visible
            // buttons takes (n + 1) * 70 units.
            int cw = 0;
            int bw = 0;

            cw += ItemIcon(m_EatHp, ResMgr.curCtrlPlayer.drugCut) ? 1 : 0;
            cw += ItemIcon(m_EatJieYao, ResMgr.curCtrlPlayer.jieyaoCut) ? 1 : 0;
            cw += CDSkillIcon(m_FaBao, ResMgr.curCtrlPlayer.m_Skill.fabaoSkill) ? 1 : 0;

            bw += SkillIcon(m_PuGong, ResMgr.curCtrlPlayer.m_Skill.pugong) ? 1 : 0;
            bw += SkillIcon(m_Roll, ResMgr.curCtrlPlayer.m_Skill.roll) ? 1 : 0;
            bw += SkillIcon(m_Skill1, ResMgr.curCtrlPlayer.m_Skill.skill1) ? 1 : 0;
            bw += SkillIcon(m_Skill2, ResMgr.curCtrlPlayer.m_Skill.skill2) ? 1 : 0;

            // Worked case: both drug buttons shown and fabao hidden give cw = 3 * 70 = 210; four
            // skill buttons give bw = 5 * 70 = 350, so the bar moves 210 left and becomes 560
            // wide. A group with no visible buttons adds 0, not 70.
            cw = cw > 0 ? (cw + 1) * 70 : 0;
            bw = bw > 0 ? (bw + 1) * 70 : 0;

            m_BackBar.localPosition = Vector3.left * cw;
            m_BackBar.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cw + bw);
        }
    }

    //控制按键
    public void Interr(KeyCode key)
    {
        // Pass KeyCode.None to let OnKeyDown act again. The drug and jieyao keys in Update call
        // OnEatHp and OnEatJieYao directly, so this gate does not apply to them.
        _interrKey = key;
    }

    public void UpdatePanel()
    {
        //普攻按键目前始终开启的
        m_PuGong.transform.parent.gameObject.SetActive(true);
        // Each group is shown only while its flag is in ResMgr.gevent; for Roll, the skills and
        // fabao the parent is toggled, for the two drug buttons the button itself.
        m_Roll.transform.parent.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启腾挪));
        m_Skill1.transform.parent.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启技能1));
        m_Skill2.transform.parent.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启技能2));
        m_EatHp.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启使用药品));
        m_EatJieYao.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启使用结药));
        m_FaBao.transform.parent.gameObject.SetActive(ResMgr.gevent.Contains(GlobalEvent.玩家_开启显示法宝));
        // Must come after the SetActive calls, because the icon methods read IsActive to size the
        // backing bar.
        UpdateSkillIcons();
    }

    /// <summary>
    /// 切换玩家操作角色
    /// </summary>
    public void OnSwitchPlayer()
    {
        // Only the icons and bar size are refreshed here; group visibility from gevent is not
        // checked again.
        UpdateSkillIcons();
    }

    public void Show(bool bShow, float fadeDur)
    {
        m_bShow = bShow;
        // Showing reactivates the object before the fade and before UpdatePanel. Hiding leaves the
        // object active and changes only the fade and m_bShow.
        if (bShow)
        {
            gameObject.SetActive(true);
            m_Fade.FadeIn(Const.WhiteHya, fadeDur, null);
            UpdatePanel();
        }
        else
        {
            m_Fade.FadeOut(Color.white, fadeDur, null);
        }
    }

    void Update()
    {
        if (!m_bShow)
        {
            return;
        }

        // Refreshes interactable states first so the checks below see this frame's values.
        UpdateShow();
        if (Input.GetKeyDown(JoyKey.pugong))
        {
            OnKeyDown(JoyKey.pugong);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ResMgr.curCtrlPlayer.OnJiaoHu();
        }

        // The else-if chain lets at most one of these keys act per frame, in this order of
        // priority; PuGong and Space are checked on their own.
        if (Input.GetKeyDown(JoyKey.roll) &&
            m_Roll.interactable)
        {
            OnKeyDown(JoyKey.roll);
        }
        else if (Input.GetKeyDown(JoyKey.skill1) &&
            m_Skill1.interactable)
        {
            OnKeyDown(JoyKey.skill1);
        }
        else if (Input.GetKeyDown(JoyKey.skill2) &&
            m_Skill2.interactable)
        {
            OnKeyDown(JoyKey.skill2);
        }
        else if (Input.GetKeyDown(JoyKey.drug) &&
            m_EatHp.interactable)
        {
            OnEatHp();
        }
        else if (Input.GetKeyDown(JoyKey.jieyao) &&
            m_EatJieYao.interactable)
        {
            OnEatJieYao();
        }
        else if (Input.GetKeyDown(JoyKey.fabao) &&
            m_FaBao.interactable)
        {
            OnKeyDown(JoyKey.fabao);
        }
        // Mirrors the PuGong button's release, so a held key ends the same way.
        if (Input.GetKeyUp(JoyKey.pugong))
        {
            ResMgr.curCtrlPlayer.OnJiQiBreak();
        }
    }

    void OnKeyDown(KeyCode key)
    {
        if (_interrKey != KeyCode.None)
        {
            return;
        }
        // The key goes through JoyKey.transKey before the lookup; codes with no entry in _key2Fun
        // are ignored.
        KeyCode keyCode = JoyKey.transKey(key);
        if (_key2Fun.ContainsKey(keyCode))
        {
            _key2Fun[keyCode]();
        }
    }

    /// <summary>
    /// Skill1 and skill2 compare the team's sp with m_CostSP, and roll compares xp with m_CostXP;
    /// with sp 30 and a cost of 40 the result is false. A missing player or skill gives false, and
    /// any other slot gives true.
    /// </summary>
    bool IsXPSPEnough(ISkill.SlotType slot)
    {
        SkillNode skill = null;
        switch (slot)
        {
            case ISkill.SlotType.技能1:
                skill = ResMgr.curCtrlPlayer ? ResMgr.curCtrlPlayer.m_Skill.skill1 : null;
                return skill ? (Singleton<Team>.Get.sp >= skill.m_CostSP) : false;
            case ISkill.SlotType.技能2:
                skill = ResMgr.curCtrlPlayer ? ResMgr.curCtrlPlayer.m_Skill.skill2 : null;
                return skill ? (Singleton<Team>.Get.sp >= skill.m_CostSP) : false;
            case ISkill.SlotType.腾挪:
                skill = ResMgr.curCtrlPlayer ? ResMgr.curCtrlPlayer.m_Skill.roll : null;
                return skill ? (Singleton<Team>.Get.xp >= skill.m_CostXP) : false;
            default:
                return true;
        }
    }

    void RefrashSkillBtn()
    {
        // Whether the player carries the 封印 special state; it goes to each button's SetState
        // together with that slot's cost check.
        bool zz = ResMgr.curCtrlPlayer.m_Buffer.ContainSState(SpeState.封印);
        ExtMethed.SetState(ExButton.Get(m_Roll), zz, IsXPSPEnough(ISkill.SlotType.腾挪));
        ExtMethed.SetState(ExButton.Get(m_Skill1), zz, IsXPSPEnough(ISkill.SlotType.技能1));
        ExtMethed.SetState(ExButton.Get(m_Skill2), zz, IsXPSPEnough(ISkill.SlotType.技能2));

        // With no fabao skill the CD passed is 0.
        float cd = ResMgr.curCtrlPlayer.m_Skill.fabaoSkill != null ? ResMgr.curCtrlPlayer.m_Skill.fabaoSkill.GetCD() : 0;
        ExtMethed.SetCD(ExButton.Get(m_FaBao), cd);
    }

    void UpdateShow()
    {
        //根据时间，设置遮盖
        RefrashSkillBtn();

        //控制按钮是否可以使用
        int ncount = ResMgr.curCtrlPlayer.drugCut ? Singleton<Team>.Get.bag.ItemCount(ResMgr.curCtrlPlayer.drugCut.ID) : 0;
        // The count is how many items with the equipped item's ID the team bag holds; with nothing
        // equipped or none left it is 0, which disables the button.
        m_EatHp.interactable = ncount > 0;
        m_EatHpText.text = ncount.ToString();

        ncount = ResMgr.curCtrlPlayer.jieyaoCut ? Singleton<Team>.Get.bag.ItemCount(ResMgr.curCtrlPlayer.jieyaoCut.ID) : 0;
        m_EatJieYao.interactable = ncount > 0;
        m_EatJieYaoText.text = ncount.ToString();

        // The float cast keeps the fraction: curExp 30 over upExp 120 fills 0.25, where integer
        // division would give 0 until the bar is full.
        m_ExpBar.fillAmount = (float)ResMgr.curCtrlPlayer.m_CurAttr.curExp / ResMgr.curCtrlPlayer.m_CurAttr.upExp;
    }
}
