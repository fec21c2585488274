/*
 * Runs the HUD portrait of the controlled player. Awake caches the head image, name, level, HP/SP
 * bars and XP ring, and wires the button to open the main status. Each frame Update refreshes
 * name, level and HP from ResMgr.curCtrlPlayer, and SP and XP from Team on a 0–100 scale, then
 * HotKeyDetect handles the global keys. Esc is sent as OnEscKey to the top of ResMgr.escStack,
 * which is how the panels here close themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIF_Role : MonoBehaviour
{
    Image m_Head;
    Text m_Name;
    Text m_Level;
    ProgressBar m_HpBar;
    ProgressBar m_SpBar;
    RingBar m_XpBar;
    /// <summary>
    /// A single fade component made in Awake serves both directions in Show.
    /// </summary>
    UIF_Fade m_Fade;

    public UIF_Role()
    {

    }

    void Awake()
    {
        m_Head = transform.Find("Mask/HeadImg").GetComponent<Image>();
        m_Name = transform.Find("Name").GetComponent<Text>();
        m_Level = transform.Find("Level").GetComponent<Text>();
        m_HpBar = ProgressBar.Get(transform.Find("HpBar").GetComponent<Slider>());
        m_SpBar = ProgressBar.Get(transform.Find("SpBar").GetComponent<Slider>());
        m_XpBar = RingBar.Get(transform.Find("XpBar"));
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(OnClick);
        m_Fade = this.gameObject.AddComponent<UIF_Fade>();
    }

    void OnClick()
    {
        ResMgr.UI_MainStatus.Show();
    }

    public Vector3 GetSPPos()
    {
        return m_SpBar.transform.position;
    }

    /// <summary>
    /// The head changes only while a player is controlled. Show calls this so the portrait is
    /// current when it appears.
    /// </summary>
    public void OnSwitchPlayer()
    {
        if (ResMgr.curCtrlPlayer)
        {
            m_Head.sprite = ResMgr.curCtrlPlayer.data.headImage;
        }
    }

    public void Show(bool bShow, float fadeDur)
    {
        if (bShow)
        {
            gameObject.SetActive(true);
            m_Fade.FadeIn(Const.WhiteHya, fadeDur);
            OnSwitchPlayer();
        }
        else
        {
            // Hiding only fades; this component does not deactivate the object.
            m_Fade.FadeOut(Color.white, fadeDur);
        }
    }

    void Update()
    {
        Player p = ResMgr.curCtrlPlayer;
        if (p)
        {
            m_Name.text = p.m_Data.Name;
            m_Level.text = p.m_CurAttr.level.ToString();
            m_HpBar.SetData(p.m_CurAttr.curHp, p.m_CurAttr.maxHp);
        }
        // 队伍数据
        Team t = Team.Get;
        // Team values are truncated to int against a fixed maximum of 100, so an sp of 99.9 shows
        // as 99/100.
        m_SpBar.SetData((int)t.sp, 100);
        m_XpBar.SetData((int)t.xp, 100);
        HotKeyDetect();
    }

    void HotKeyDetect()
    {
        // The else-if chain handles at most one key per frame, with Esc first. Return, E and Q
        // also need ResMgr.manulCtrl.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // DontRequireReceiver lets a top object without OnEscKey ignore the key quietly.
            if (ResMgr.escStack.Count > 0)
                ResMgr.escStack.Peek().SendMessage("OnEscKey", SendMessageOptions.DontRequireReceiver);
            else if (!ResMgr.mainIsOpen)
            {
                ResMgr.UI_MainStatus.Show();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Return) && ResMgr.manulCtrl)
        {
            ResMgr.UI_MainStatus.Show();
        }
        else if (Input.GetKeyDown(KeyCode.E) && ResMgr.manulCtrl)
        {
            ResMgr.UI_MainBag.Show();
        }
        else if (Input.GetKeyDown(KeyCode.Q) && ResMgr.manulCtrl)
        {
            // While ResMgr.gevent holds -1, saving is refused and a tip shows for 3 s.
            if (ResMgr.gevent.Contains(-1))
            {
                ResMgr.ShowCenterTip("当前<color=red>禁止存档</color>", 3f, false, false, TextAnchor.MiddleCenter);
            }
            else
            {
                ResMgr.UI_Record.Save();
            }
        }
    }
}
