/*
 * Acts as a static hub for global game state: the loaded config assets, the sets of triggered
 * events, the ESC response stack, the controlled player, and the UI roots and panels, which are
 * created lazily. Init must run first. It loads the data assets from ResPath and calls Init on
 * each CfgMgr, and the Query methods at the end rely on those managers. The SoundMgr, UIRoot and
 * SceneUIRoot objects are found by name or instantiated from prefabs, marked DontDestroyOnLoad and
 * cached in static fields, so they survive scene loads. Singleton panels cache their first
 * instance, while stateful and floating panels are instantiated anew on every read. OnNewGame
 * resets the state kept per run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RPGBase;

public class ResMgr
{
    /// <summary>
    /// Starts null and is filled from Camera.main on the first read of curCam.
    /// </summary>
    static Camera _curcam = null;
    
    // 场景中的交互物体
    public static List<GameObject> jiaohu = new List<GameObject>();

    // 触发即传送的物体表
    public static HashSet<GameObject> triggerTransportObj = new HashSet<GameObject>();    
    
    // 游戏难度
    public static DC difficulty = DC.Easy;

    // 玩家自主控制
    public static bool manulCtrl { get; set; }
    
    // 当前主角
    static Player _curPlayer = null;

    // 重要数据
    //----------------------------------------------
    public static Camera curCam 
    {
        get
        {
            // Unity's bool conversion treats a destroyed camera as false, so once a scene unload
            // destroys the cached camera, the next read falls back to Camera.main again.
            if (!_curcam)
            {
                _curcam = Camera.main;
            }
            return _curcam;
        }
        // Assigning null or a destroyed camera makes the next get query Camera.main again.
        set { _curcam = value; }
    }
    public static SolidData solidData { get; set; }
    public static BGMData bgmData { get; set; }
    public static BGMData.ID bgmID { get; set; } // BGM
    public static BGMData.ID seID { get; set; } // sound effect

    /// <summary>
    /// Holds integer event ids; adding an id that is already present changes nothing, and OnNewGame
    /// clears both sets.
    /// </summary>
    public static HashSet<int> gevent = new HashSet<int>();	//记录已触发的全局事件
    public static HashSet<int> mevent = new HashSet<int>();	//记录已触发的地图事件
    /// <summary>
    /// The object pushed last is popped first; OnNewGame empties the stack without touching its
    /// objects.
    /// </summary>
    public static Stack<GameObject> escStack = new Stack<GameObject>();		// 按下ESC后用于响应的callback

    // 图鉴、物品字典和技能表
    public static DataSet collectSet {get; set;}

    /// <summary>
    /// All four managers stay null until Init loads them, and each one needs its own Init call
    /// before the Query methods use it.
    /// </summary>
    public static CfgMgr itemMgr { get; set; }
    public static CfgMgr buffMgr { get; set; }
    public static CfgMgr playerMgr { get; set; }
    public static CfgMgr skillMgr { get; set; }

    // Debug utilities
    //----------------------------------------------
    // ai可用性
    public static bool npcAI { get; set; }
    public static bool monAI { get; set; }
    // 技能不能释放
    public static bool dbgLock { get; set; }
    // 是否已经加载
    public static bool launchHasShow { get; set; }


    #region [ public interface ]
    // 是否初始化
    public static bool isInit { get; set; }
    // 场景名称
    public static string scnName { get; set; }
    // 主菜单
    public static bool mainIsOpen { get; set; }

    public static Player curCtrlPlayer // player controlled by user
    {
        get { return _curPlayer; }
        // The player is stored before Team.UpdateGetCtrl runs, so anything reading curCtrlPlayer
        // inside that call sees the new value. Assigning null throws at _curPlayer.gameObject,
        // after the field and the team have already been updated.
        set
        {
            _curPlayer = value;
            Singleton<Team>.Get.UpdateGetCtrl();
            BaseFun.SetGlobalGameObject("g_CurPlayer", _curPlayer.gameObject);
        }
    }

    static SoundMgr _soundmgr;
    public static SoundMgr soundMgr
    {
        get
        {
            // Lookup order is the cached field, then a scene object named "SoundMgr", then an
            // instance of the prefab created with no parent.
            if (!_soundmgr)
            {
                GameObject tmp = GameObject.Find("SoundMgr");
                if (!tmp)
                {
                    tmp = CreateObject(null, ResPath.Mgr_SoundMgrPath);
                }
                
                // Runs for both a found object and a created one, so either kind persists across
                // scene loads.
                GameObject.DontDestroyOnLoad(tmp);
                
                // If the object has no SoundMgr component, the cache stays null and the next read
                // repeats the search.
                _soundmgr = tmp.GetComponent<SoundMgr>();
            }
            
            return _soundmgr;
        }
    }

    // UI根节点
    static Transform _uiroot;
    public static Transform UIRoot
    {
        get
        {
            // Uses the same find-or-create-then-cache pattern as soundMgr, with the object name
            // "UIRoot".
            if (!_uiroot)
            {
                GameObject tmp = GameObject.Find("UIRoot");
                if (!tmp)
                {
                    tmp = CreateObject(null, ResPath.UI_Root);
                }

                GameObject.DontDestroyOnLoad(tmp);

                _uiroot = tmp.transform;
            }

            return _uiroot;
        }
    }

    // UI摄像机
    static Camera _uicam;
    public static Camera UICam
    {
        get
        {
            if (!_uicam)
            {
                // Reading UIRoot here creates the UI root if it does not exist yet; the first
                // Camera found on it or its children becomes the UI camera.
                _uicam = UIRoot.GetComponentInChildren<Camera>();
            }
            return _uicam;
        }
    }

    // 场景UI根节点
    static Transform _scnuiroot;
    public static Transform SceneUIRoot
    {
        get
        {
            if (!_scnuiroot)
            {
                GameObject tmp = GameObject.Find("SceneUIRoot");
                if (!tmp)
                {
                    tmp = CreateObject(null, ResPath.Scene_UIRoot);
                }

                GameObject.DontDestroyOnLoad(tmp);

                _scnuiroot = tmp.transform;
                // Runs only when the root is first cached, so an existing SceneUIRoot found in the
                // scene is also moved, to (-10, 0, 0).
                _scnuiroot.position = Vector3.left * 10f;
            }

            return _scnuiroot;
        }
    }

    // 场景UI摄像机
    static Camera _scnuicam;
    public static Camera SceneUICam
    {
        get
        {
            if (!_scnuicam)
            {
                // Reading SceneUIRoot here creates the scene UI root and applies its offset if
                // needed.
                _scnuicam = SceneUIRoot.GetComponentInChildren<Camera>();
            }
            return _scnuicam;
        }
    }
    
    // 初始化
    public static void Init()
    {
        // These flags are set before any loading, so they already hold if a later step throws.
        isInit = true;
        npcAI = true; monAI = true;
        mainIsOpen = false;		
        dbgLock = true;     

        // Reading UIRoot forces the UI root to exist before the team and the panels are set up.
        BaseFun.SetGlobalGameObject("g_UIRoot", UIRoot.gameObject);

        Singleton<Team>.Get.Init();

        // 加载重要数据
        solidData = ResLoader.Load<SolidData>(ResPath.Mgr_SolidDataPath);
        bgmData = ResLoader.Load<BGMData>(ResPath.Mgr_BGMDataPath);
        // Both ids start at BGMData.ID.无, the same value OnNewGame restores for bgmID.
        bgmID = BGMData.ID.无; // music
        seID = BGMData.ID.无; // sound effect

        collectSet = RPGBase.ResLoader.Load<DataSet>(ResPath.Mgr_CollectSetPath);

        itemMgr = ResLoader.Load<CfgMgr>(ResPath.Mgr_ItemPath);
        // Each manager is initialised right after it loads, because QuerySkill, QueryItem and the
        // others call into it.
        itemMgr.Init();
        
        buffMgr = ResLoader.Load<CfgMgr>(ResPath.Mgr_BufferPath);
        buffMgr.Init();
        
        playerMgr = ResLoader.Load<CfgMgr>(ResPath.Mgr_PlayerPath);
        playerMgr.Init();

        skillMgr = ResLoader.Load<CfgMgr>(ResPath.Mgr_SkillPath);
        skillMgr.Init();

        // 以下为动态初始化的对象
        // ----------------------------

        Singleton<LeadRailDetector>.Get.enabled = true;
    }
    
    // 新游戏
    public static void OnNewGame(DC dc = DC.Easy)
    {
        // The parameter defaults to DC.Easy, the same value the static field starts with.
        difficulty = dc;

        // Clearing both sets lets every global and map event trigger again in the new run.
        gevent.Clear();
        mevent.Clear();
        escStack.Clear();

        // 停止bgm
        soundMgr.bgm.Stop();
        bgmID = BGMData.ID.无;
        // 初始化team
        Singleton<Team>.Get.OnNewGame();
    }
    #endregion
    

    #region [ interface ]
    // 单例面板
    //////////////////////////////////////////////////////////////////
    static UIF_Combo _ui_Combo;
    /// <summary>
    /// Each field is filled by InitPanel on the first read of its property and reused after that.
    /// </summary>
    static UIF_MoneyRoll _ui_MoneyRoll;
    static UIF_Curtain _ui_cartain;
    /// <summary>
    /// Each of the four talk positions has its own cached panel, so they can show at the same time.
    /// </summary>
    static UIF_Talk _ui_talklefttop, _ui_talkleftbottom, _ui_talkrighttop, _ui_talkrightbottom;
    static UIF_QTE _ui_QTE;
    static UIF_Skill _ui_skill;
    static UIF_Role _ui_role;
    static UIF_JoyStick _ui_joy;
    static UIF_SceneName _ui_scenename;

    /// <summary>
    /// The first read instantiates the panel under UIRoot, and later reads return the cached one.
    /// On a generic T the null check is a plain reference check, so destroying the panel's
    /// GameObject does not cause a new one to be made.
    /// </summary>
    public static UIF_Combo UI_Combo { get { return InitPanel<UIF_Combo>( ResPath.UI_PanelPath_Combo, ref _ui_Combo); } }



    public static UIF_MoneyRoll UI_MoneyRoll { get { return InitPanel<UIF_MoneyRoll>( ResPath.UI_PanelPath_MoneyRoll, ref _ui_MoneyRoll); } }

    // 过场面板
    public static UIF_Curtain UI_Cartain { get { return InitPanel<UIF_Curtain>( ResPath.UI_PanelPath_Curtain, ref _ui_cartain); } }
    // 人物对白面板
    public static UIF_Talk UI_TalkLeftTop { get { return InitPanel<UIF_Talk>( ResPath.UI_PanelPath_TalkLeftTop, ref _ui_talklefttop); } }
    public static UIF_Talk UI_TalkLeftBottom { get { return InitPanel<UIF_Talk>( ResPath.UI_PanelPath_TalkLeftBottom, ref _ui_talkleftbottom); } }
    public static UIF_Talk UI_TalkRightTop { get { return InitPanel<UIF_Talk>( ResPath.UI_PanelPath_TalkRightTop, ref _ui_talkrighttop); } }
    public static UIF_Talk UI_TalkRightBottom { get { return InitPanel<UIF_Talk>( ResPath.UI_PanelPath_TalkRightBottom, ref _ui_talkrightbottom); } }

    // qte输入面板
    public static UIF_QTE UI_QTE { get { return InitPanel<UIF_QTE>( ResPath.UI_PanelPath_QTE, ref _ui_QTE); } }
    // 角色技能面板
    public static UIF_Skill UI_Skill { get { return InitPanel<UIF_Skill>( ResPath.UI_PanelPath_Skill, ref _ui_skill); } }

    //右下角角色控制界面             
    public static UIF_Role UI_Role { get { return InitPanel<UIF_Role>( ResPath.UI_PanelPath_Role, ref _ui_role); } }


    // 虚拟摇杆
    public static UIF_JoyStick UI_JoyStick { get { return InitPanel<UIF_JoyStick>( ResPath.UI_PanelPath_Joystick, ref _ui_joy); } }


    // 场景名称
    public static UIF_SceneName UI_SceneName { get { return InitPanel<UIF_SceneName>( ResPath.UI_PanelPath_SceneName, ref _ui_scenename); } }
    // --------------------------------------------------------------------------------------
    

    //具有状态的UI
    //////////////////////////////////////////////////////////////////
    // 主状态面板
    public static UIF_MainStatusPanel UI_MainStatus { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainStatus).GetComponent<UIF_MainStatusPanel>(); } }
    // 主背包面板
    public static UIF_MainBagPanel UI_MainBag { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainBag).GetComponent<UIF_MainBagPanel>(); } }
    /// <summary>
    /// GetComponentInChildren finds only an active bag panel by default; if none is found, nothing
    /// happens.
    /// </summary>
    public static void CloseBagPanel() 
    {
        UIF_MainBagPanel bag = ResMgr.UIRoot.GetComponentInChildren<UIF_MainBagPanel>();
        if (bag)
        {
            bag.Close();
        }
    }
    // 主技能面板
    public static UIF_MainSkillPanel UI_MainSkill { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainSkill).GetComponent<UIF_MainSkillPanel>(); } }
    // 主装备面板
    public static UIF_MainEquipPanel UI_MainEquip { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainEquip).GetComponent<UIF_MainEquipPanel>(); } }
    /// <summary>
    /// Like the other stateful panels, every read of this property instantiates a new copy, so
    /// callers should read it once and keep the reference.
    /// </summary>
    public static UIF_MainTeamPanel UI_MainTeam { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainTeam).GetComponent<UIF_MainTeamPanel>(); } }
    // 主系统
    public static UIF_MainSysPanel UI_MainSys { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_MainSys).GetComponent<UIF_MainSysPanel>(); } }

    // 难度选择面板
    public static UIF_DCLevel UI_DCLevel { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_DCLevel).GetComponent<UIF_DCLevel>(); } }

    // 交易
    public static UIF_Trade UI_Trade { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_Trade).GetComponent<UIF_Trade>(); } }
    

    //浮动UI
    //////////////////////////////////////////////////////////////////
    public static UIF_RollTip UI_RollTip { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_RollTip).GetComponent<UIF_RollTip>(); } }
    
    // 人物提示浮动文本
    public static UIF_AttrRollTip UI_AttrRollTip { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_AttrRollTip).GetComponent<UIF_AttrRollTip>(); } }
    // xp技能释放面板
    public static UIF_XPSkill UI_XPSkill { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_XPSkill).GetComponent<UIF_XPSkill>(); } }
    // 记录面板
    public static UIF_Record UI_Record { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_Record).GetComponent<UIF_Record>(); } }
    // 域外飘字
    public static UIF_ScrollText UI_ScrollText { get { return CreateObject(UIRoot, ResPath.UI_PanelPath_ScrollText).GetComponent<UIF_ScrollText>(); } }
    // 画面诗文面板
    public static void ScenePoem(string name,string content, float duration)
    {
        // Each call creates a separate poem panel; the arguments pass straight to Show.
        UIF_ScenePoem panel = CreateObject(UIRoot, ResPath.UI_PanelPath_ScenePoem).GetComponent<UIF_ScenePoem>();
        panel.Show(name,content, duration);
    }
    // 头顶诗文面板
    public static void PersonPoem(string name, string content, float delay, float rollOut, float duration)
    {
        // Passes delay, rollOut and duration through to Show unchanged; each call creates its own
        // panel.
        UIF_PersonPoem panel = CreateObject(UIRoot, ResPath.UI_PanelPath_PersonPoem).GetComponent<UIF_PersonPoem>();
        panel.Show(name,content, delay, rollOut, duration);
    }
    // 中心提示文本
    public static UIF_Tip ShowCenterTip(string content, float duration = 3f, bool bframe = true, bool bBlackBG = false, TextAnchor alignType = TextAnchor.MiddleCenter)
    {
        // A new tip panel is created per call. It is returned so the caller can keep it, and the
        // alignment moves to the first argument of ShowText.
        UIF_Tip panel = CreateObject(UIRoot, ResPath.UI_PanelPath_CenterTip).GetComponent<UIF_Tip>();
        panel.ShowText(alignType, content, duration, bframe, bBlackBG);

        return panel;
    }
    // 中心滚动提示文本
    public static UIF_Tip RollCenterTip(string content, float rollOut, float duration, bool bframe = true, bool bBlackBG = false, TextAnchor alignType = TextAnchor.MiddleCenter,bool bClsNullChar = true)
    {
        // Same as ShowCenterTip, but rolls the text out over rollOut and also passes bClsNullChar.
        UIF_Tip panel = CreateObject(UIRoot, ResPath.UI_PanelPath_CenterTip).GetComponent<UIF_Tip>();
        panel.RollText(alignType, content, rollOut, duration, bframe, bBlackBG,bClsNullChar);

        return panel;
    }

    // 初始化单例面板
    public static T InitPanel<T>(string resName, ref T lv) { if (lv == null) lv = CreateObject(UIRoot, resName).GetComponent<T>(); return lv; }
    // 万能初始化面板
    public static T InitPanel<T>(string resName) { return CreateObject(UIRoot, resName).GetComponent<T>(); }
    // 场景UI
    public static T InitScenePanel<T>(string resName) { return CreateObject(SceneUIRoot, resName).GetComponent<T>(); }
        
    // 万能创建物体
    public static T CreateObject<T>(Transform parent, GameObject obj) 
    { 
        // SetParent with worldPositionStays false keeps the prefab's local transform relative to
        // the parent, and a null parent leaves the clone at the scene root. The first T on the
        // clone or its children is returned, or null if there is none.
        GameObject go = GameObject.Instantiate<GameObject>(obj); 
        go.transform.SetParent(parent, false);
        return go.GetComponentInChildren<T>();
    }


    // 以gameobject形式返回创建的物体
    public static GameObject CreateObject(Transform parent, GameObject obj)
    {
        // Clones and parents the prefab like the generic overload, but returns the clone itself.
        GameObject go = GameObject.Instantiate<GameObject>(obj);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject CreateObject(Transform parent, string resName)
    {
        // Loads the prefab through ResLoader on every call before instantiating it; all the panel
        // properties go through this overload.
        GameObject obj = GameObject.Instantiate<GameObject>(ResLoader.Load<GameObject>(resName));
        obj.transform.SetParent(parent, false);
        return obj;
    }


    // 万能创建物体
    public static T CreateObject<T>(Transform parent, string resName) { return CreateObject(parent, resName).GetComponentInChildren<T>(); }


    // 菜单对话框
    public static void MenuBox(string[] menu, Action[] funs, bool keySel = false)
    {
        UIF_MenuBox panel = CreateObject(UIRoot, ResPath.UI_PanelPath_MenuBox).GetComponent<UIF_MenuBox>();
        // Subtracting half the UI camera's pixel size turns the mouse position into an offset from
        // the screen centre. For example, with 1920x1080 and the mouse at (1200, 300), the result
        // is (240, -240, 0).
        panel.transform.localPosition = Input.mousePosition - new Vector3(UICam.pixelWidth / 2, UICam.pixelHeight / 2);
        panel.Show(menu, funs, keySel);
    }

    #endregion

    #region [ Data interface ]
    /// <summary>
    /// These forward to the managers loaded in Init; before Init the fields are null, so calling
    /// any of them throws NullReferenceException.
    /// </summary>
    public static SkillNode QuerySkill(int id) {return skillMgr.QuerySkill(id);}
    public static GameObject QueryPlayerShow(int id) { return playerMgr.QueryPlayerShow(id); }
    public static IBuffData QueryBuffer(int id) {return buffMgr.QueryBuffer(id);}
    public static ItemData QueryItem(int id) {return itemMgr.QueryItem(id);}
    #endregion
}
