/*
 * Saves and restores game state in numbered slots under the persistent data folder. Save writes
 * two files. One is a shared preview file holding up to 100 VNode summaries with screenshots. The
 * other is a per-slot RNode file with scene, team, role and event data taken from the Team
 * singleton and ResMgr. Load reads a slot's RNode and switches to its scene, then applies the
 * record from the sceneLoaded callback, with the static fields _loadedRN and _loadVN carrying data
 * between the two calls; DbgLoad applies slot 0 in place without changing scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Record
{
	//存档路径
	public static readonly string RecordPath = Application.persistentDataPath + "/Save";//持久化路径
    private const string RecordFormat = "/{0}.sav";		//如果有4个存档 则在资源路径下会产生4个后缀名为.sav的文件
    private static readonly string ViewFileName = RecordPath + "/view.bin";

    //保存
    public static void Save(int idx = 0, GameObject roleReplacement = null) //索引为0 
    {
        // The folder is created first, so both writes below have a directory to go into.
        IOHelper.CreateDirectory(RecordPath);
        // Reusing the existing preview file keeps the other slots' summaries, and only slot idx is
        // replaced. idx must lie in 0..99, the length of m_Nodes, or the assignment throws.
        View v = LoadView();
        if (v == null)
            v = new View();

        v.m_Nodes[idx] = GetVNode();//制作一个预览节点(0)
        IOHelper.SaveData(ViewFileName, v);

        //制作一个存档节点
        RNode rn = GetRNode(roleReplacement);
        IOHelper.SaveData(GetRecFName(idx), rn);
    }
    #region 预览
    private static string GetRecFName(int idx)
    {
        // Slot 2 gives RecordPath + "/2.sav".
        return RecordPath + string.Format(RecordFormat, idx);
    }

    private static VNode GetVNode()
    {
        // Only the first three members of the ordered battle list are summarised, and a missing
        // position gets an empty name and level 0.
        List<Player> battle = Singleton<Team>.Get.QueryOrderedBattle();
        // The screenshot is a 256x144 capture of the current camera, stored as bytes in the
        // summary.
        return new VNode
        {
            m_SaveTime = IOHelper.ToTimestamp(System.DateTime.UtcNow),
            m_SceneName = ResMgr.scnName,
            m_dc = ResMgr.difficulty,
            m_Money = Singleton<Team>.Get.bag.money,
            m_Actor1 = battle.Count > 0 ? battle[0].data.Name : string.Empty,
            m_Actor1Level = battle.Count > 0 ? battle[0].level : 0,
            m_Actor2 = battle.Count > 1 ? battle[1].data.Name : string.Empty,
            m_Actor2Level = battle.Count > 1 ? battle[1].level : 0,
            m_Actor3 = battle.Count > 2 ? battle[2].data.Name : string.Empty,
            m_Actor3Level = battle.Count > 2 ? battle[2].level : 0,
            
            imageData = BaseFun.CaptureCamera(new Camera[] { ResMgr.curCam},
                                              new Rect(0, 0, 256, 144))
        };
    }

    #endregion //预览

    #region 仅初始化节点
    private static RNode GetRNode(GameObject roleReplacement)
    {
        // m_gevent is built as a new list from ResMgr.gevent, so later changes to that set do not
        // alter the record being saved.
        return new RNode
        {
            m_si = GetScnInfo(roleReplacement),
            m_ti = Singleton<Team>.Get.GetTeamInfo(),
            m_ri = Singleton<Team>.Get.GetRoleInfo(),
            m_gevent = new List<int>(ResMgr.gevent)
        };
    }

    
	//存放当前场景中的角色信息和摄像机信息(新加场景角色)
    private static ScnInfo GetScnInfo(GameObject roleReplacement)
    {
        // When roleReplacement is given, the saved camera position is that object's position plus
        // the CamBinder offset dir. Otherwise the CamBinder's stored camPos is saved. The same
        // object is also passed to GetScnRoleData.
        return new ScnInfo
        {
            scnID = SceneManager.GetActiveScene().buildIndex,
            bgmID = ResMgr.bgmID,
            bgmLoop = ResMgr.soundMgr.bgm.loop,
            seID = ResMgr.seID,
            seLoop = ResMgr.soundMgr.sound.loop,
		    
            camPos = roleReplacement ? (roleReplacement.transform.position + Singleton<CamBinder>.Get.dir) : Singleton<CamBinder>.Get.camPos,
            camRot = ResMgr.curCam.transform.rotation,
            camBackGround = ResMgr.curCam.backgroundColor,
            camFar = ResMgr.curCam.farClipPlane,

            camLockActorID = ResMgr.curCtrlPlayer.m_Data.ID,

            scnRole = Singleton<Team>.Get.GetScnRoleData(roleReplacement)
        };
    }
	#endregion //初始化节点

	#region 预览
	//全局函数 入口1
    public static View LoadView()
    {
        // A result that is not a View becomes null through the as-cast, and Save then starts from
        // an empty View.
        return IOHelper.LoadData(ViewFileName, typeof(View)) as View;
    }
    #endregion

    #region 加载记录
    //全局函数 入口2 回调:OnLoaded
    static RNode _loadedRN = null; //全局变量设置
    static VNode _loadVN = null;
    public static void Load(int idx = 0, VNode vn = null)
    {
        // Both values go into static fields because OnLoaded runs later, after the scene switch,
        // and has no other way to receive them.
        _loadVN = vn;
        _loadedRN = IOHelper.LoadData(GetRecFName(idx), typeof(RNode)) as RNode;
        // When the slot file yields no RNode, nothing happens: there is no scene change and no
        // callback.
        if(_loadedRN != null)
        {
            Singleton<Team>.Get.OnSceneCutOut();
            SceneManager.LoadScene(_loadedRN.m_si.scnID);
            // The handler is attached after LoadScene. A non-async LoadScene completes in a later
            // frame, so the sceneLoaded event still reaches it.
            SceneManager.sceneLoaded += OnLoaded;//准备介入点 检测到场景加载任务
        }
    }
	//预览界面加载
    public static void DbgLoad()
    {
        // Runs only when no record is pending. Because _loadedRN is not cleared afterwards, later
        // calls do nothing. The current scene is kept, and the slot 0 summary, if any, supplies
        // the difficulty and the scene-name display.
        if (_loadedRN == null)
        {
            _loadedRN = IOHelper.LoadData(GetRecFName(0), typeof(RNode)) as RNode;
            if(_loadedRN != null)
            {
                View v = LoadView();
                InitIns(_loadedRN);
                ApplyRecord(_loadedRN, v != null ? v.m_Nodes[0] : null);
                Debug.LogWarning("<color=green>调试：已应用快速存档</color>");
            }
        }
    }
	//场景加载完毕后调用
    public static void OnLoaded(Scene s, LoadSceneMode lsm)
    {
        // Unsubscribing first means the handler runs only for the next scene load after each Load
        // call.
        SceneManager.sceneLoaded -= OnLoaded;

        // The team is emptied before InitIns, so restored players are not added beside those from
        // the previous scene.
        Singleton<Team>.Get.Clear();        //队伍信息清除(角色，列表数据)
        
        InitIns(_loadedRN);                 //初始化actor
        ApplyRecord(_loadedRN, _loadVN);	//存档数据应用到角色

        _loadedRN = null;
    }

    /// <summary>
    /// Creates one Player per saved role from the prefab returned by ResMgr.QueryPlayerShow, and
    /// skips roles whose id has no prefab without notice. Init runs before equipment, skills and
    /// cultivation are set. Each player is then added to the team with its saved battle and leave
    /// flags.
    /// </summary>
    static void InitIns(RNode rn)//实例化人物
    {
        foreach(var roleInfo in rn.m_ri)
        {
            GameObject go = ResMgr.QueryPlayerShow(roleInfo.id);//找到预制体
            if (null != go)
            {
                Player player = ResMgr.CreateObject<Player>(null, go);//朴素的实例化
                player.m_ComboAttr = roleInfo.comboAttr;
                player.Init(roleInfo.storyVar, roleInfo.curAttr);
                player.m_Equip.SetData(roleInfo.equipIDs, roleInfo.equipDevelops);
                player.m_Skill.SetData(roleInfo.skillIDs, roleInfo.skillDevelops);
                player.m_Cultivation.SetData(roleInfo.cultivate);
                // Item ids that resolve to another item type become null through the as-casts.
                player.drugCut = ResMgr.QueryItem(roleInfo.drugID) as ItemDrugData;
                player.dartsCut = ResMgr.QueryItem(roleInfo.dartsID) as ItemDartData;
                player.jieyaoCut = ResMgr.QueryItem(roleInfo.jieyaoID) as ItemDrugData;

                Singleton<Team>.Get.Add(player, roleInfo.bBattle, roleInfo.bLeave);
            }
        }
    }

    

    /// <summary>
    /// Relies on InitIns having filled the team, since role positions and the controlled player are
    /// looked up in the team by id. Saved roles not found there keep their current position.
    /// Difficulty changes only when a summary is supplied, and the event set is rebuilt from the
    /// saved list.
    /// </summary>
    static void ApplyRecord(RNode rn, VNode vn)
    {
        //队伍
        Singleton<Team>.Get.SetTeamInfo(rn.m_ti);

        //据信息节点所存储的信息设置当前场景数据
        ScnInfo si = rn.m_si;
        SetEnv(si, vn);     //环境

        //场景中角色
        si.scnRole.ForEach(n =>
        {
            Player p = Singleton<Team>.Get.QueryPlayer(n.id);
            if(p)
            {
                p.myTr.position = n.pos;
                p.myTr.rotation = n.rot;
            }
        });
        
        //游戏难度
        if (vn != null)
            ResMgr.difficulty = vn.m_dc;

        //独一无二的事件
        ResMgr.gevent = new HashSet<int>(rn.m_gevent);

        //摄像机
        ResMgr.curCam.transform.position    = si.camPos;
        ResMgr.curCam.transform.rotation    = si.camRot;
        ResMgr.curCam.backgroundColor       = si.camBackGround;
        ResMgr.curCam.farClipPlane          = si.camFar;

        //锁定操控人物
        ResMgr.curCtrlPlayer = Singleton<Team>.Get.QueryPlayer(si.camLockActorID);
        Singleton<Team>.Get.OnGetCtrl(0.6f);

    }
    #endregion //加载记录

    #region 环境
    //设置BMG 音效 等
    static void SetEnv(ScnInfo si, VNode vn)//音乐 音效 场景名
    {
        ResMgr.bgmID = si.bgmID;
        // ID 无 means no music, so the source is stopped rather than given the clip at index 0.
        if (si.bgmID != BGMData.ID.无)
        {
            ResMgr.soundMgr.bgm.clip    = ResMgr.bgmData.GetClip(si.bgmID);
            ResMgr.soundMgr.bgm.loop    = si.bgmLoop;
            ResMgr.soundMgr.bgm.Play();
        }
        else
            ResMgr.soundMgr.bgm.Stop();

        ResMgr.seID = si.seID;
        // Sound effects use the same BGMData table and the same rule that 无 means stop.
        if (si.seID != BGMData.ID.无)
        {
            ResMgr.soundMgr.sound.clip  = ResMgr.bgmData.GetClip(si.seID);
            ResMgr.soundMgr.sound.loop  = si.seLoop;
            ResMgr.soundMgr.sound.Play();
        }
        else
            ResMgr.soundMgr.sound.Stop();

		//加载完场景之后场景名显示
        if(vn != null)
            ResMgr.UI_SceneName.Show(vn.m_SceneName, 3);//题词
    }
    #endregion //环境 

    //覆盖预览
    public static void CoverView(View v)
    {
        // Replaces the whole preview file with v, so every slot summary comes from the caller's
        // object.
        IOHelper.SaveData(ViewFileName, v);
    }

    public static void Del(int index)
    {
    }

    #region 数据节点定义
	//数据存储体
    [Serializable]
    public class VNode//一个存档截屏节点的数据都写在这里
    {
        public string m_SaveTime;
		public string m_SceneName;			//场景名
		public DC m_dc;						//难度
		public int m_Money;					//金币
        public string m_Actor1;				//角色1..3名字以及等级
        public int m_Actor1Level;
        public string m_Actor2;
        public int m_Actor2Level;
        public string m_Actor3;
        public int m_Actor3Level;
        public byte[] imageData;            //截屏二进制数据流
        /// <summary>
        /// A slot counts as filled when its save time string is non-empty.
        /// </summary>
        public bool valid { get { return m_SaveTime.Length > 0; } }
    }

    [Serializable]
    public class View //搞了一个截屏容器 所以并不是仅一次快照而是多次 VNode* MAX
    {
		/// <summary>
		/// This bound makes 99 the highest slot index Save can use.
		/// </summary>
		private const int MAX = 100;//最多100个点
        public VNode[] m_Nodes = new VNode[MAX];	//截屏节点队列
    }

    //加载记录 读档数据打包
    [Serializable]
    public class RNode//所有存档数据都在这个打包体内
    {
        public ScnInfo m_si;            //当前场景信息
        public TeamInfo m_ti;           //队伍基础信息
        public List<RoleInfo> m_ri;     //各角色持有信息
        public List<int> m_gevent;             //游戏独一无二的事件
    }

	//所有的场景中的信息
    [Serializable]
    public class ScnInfo //存储当前场景信息
    {
        public int scnID;           //场景
        
        //声音
        public BGMData.ID bgmID;
        public bool bgmLoop;
		
        //音效
        public BGMData.ID seID;
        public bool seLoop;
		
        //摄像机
        public Vector3 camPos;
        public Quaternion camRot;
        public Color camBackGround;
        public float camFar;

        //主角色
        public int camLockActorID;

        //场景中的人物
        public List<Role> scnRole;
        [Serializable]
        public class Role
        {
            public int id;
            public Vector3 pos;
            public Quaternion rot;

            public Role(int id, Vector3 pos, Quaternion rot){
                this.id = id;
                this.pos = pos;
                this.rot = rot;
            }
        }
    }

    [Serializable]
    public class TeamInfo//队伍基础信息
    {
        //（1）当前游戏地图位置
        public bool insafeArea;        
        //（2）团队信息
        public int teamSP;
        public int teamXP;
        //（3）统计信息
        public int killCount;
        public int maxCombo;
        public int lhCount;
        public int syCount;

        //战斗属性数据
        public int attrNG;
        public int attrDY;
        public int attrCJ;
        public int attrYL;
        public int attrSH;
        public int attrZX;
        public int attrQi;
        public int attrRC;
        public int attrZH;
        public int attrYQ;

        public int finishQuestCount;
        //:拥有物品列表
        public List<Bag.Item> bagItems;
        //:拥有一次性道具
        public List<int> bagOnceItems;
        //（4）团队装备修炼属性
        public List<DevelopAttr> teamEquipDevelops;
        //（5）任务列表
        public List<Quest.Node> waitList;
        public List<Quest.Node> historyList;
        //（6）图谱列表
        public List<TuPu.Node> adeptDanYaoList;
        //（7）传送阵列表
        public List<Portal.Node> portalList;
    }

    [Serializable]
    public class RoleInfo//各角色持有信息
    {
        public int id;
        public bool bBattle = true;
        public string storyVar;//故事变量
        public bool bLeave;//离队

        //（1）当前战斗属性
        public Player.CurAttr curAttr;
        //（2）连携属性
        public Player.ComboAttr comboAttr;

        //：装备，装备修炼数据
        public List<int> equipIDs = null;
        public List<DevelopAttr> equipDevelops = null;
        
        //：技能，技能修炼数据
        public List<int> skillIDs = null;
        public List<DevelopAttr> skillDevelops = null;

        //：修炼数据
        public List<DevelopAttr> cultivate = null;

        //丹药，飞镖，解药
        public int drugID;
        public int dartsID;
        public int jieyaoID;
    }
    #endregion
}
