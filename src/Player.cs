/*
 * Player actor that keeps its own level, hp and stats, turns input calls into skill casts, and
 * resolves damage, death and level-up against those stats. Init(storyvar, ca) must run first: it
 * binds the combo, equipment, skill, cultivation and equipment-buff parts to this player. Input
 * handlers gate on astate, charging (集气) runs through curJiQi and _jqBuffEffectObject, and
 * basic-attack chains queue through autoNext until OnSkillFinish. Process counts down the pose
 * timers every update, picks Blend and speed, and applies the movement set by OnMoving.
 */
using UnityEngine;
using System;
using System.Collections;

public class Player : Actor
{
    /// <summary>
    /// Current stats of one player; level-up removes one level's table values and adds the next
    /// level's, so anything added on top of the table, such as combo gains, carries over.
    /// </summary>
    [Serializable]
    public class CurAttr
    {
        [Tooltip("等级")]
        public int level;                         // 等级

        [Tooltip("当前血量")]
        public int curHp;                         // 当前血量

        [Tooltip("最大血量")]
        public int maxHp;                         // 最大血量

        [Tooltip("当前攻击")]
        public int curStr;                        // 攻击

        [Tooltip("当前防御")]
        public int curDef;                        // 防御

        [Tooltip("当前命中")]
        public int curDex;                        // 命中

        [Tooltip("当前闪避")]
        public int curAlg;                        // 闪避

        [Tooltip("当前幸运")]
        public int curLucky;                      // 幸运

        [Tooltip("当前灵力")]
        public int curSpirituality;               // 灵力

        [Tooltip("当前悟性")]
        public int curNoetic;                     // 悟性

        [Tooltip("当前经验")]
        public int curExp;                        // 当前经验

        [Tooltip("升级所需经验")]
        public int upExp;                         // 升级所需经验

        [Tooltip("五行属性")]
        public ActorData.WXAttr wx;

        public CurAttr()
        {}

        /// <summary>
        /// Starts a fresh character from a table row with full hp and zero exp; luck, spirituality,
        /// noetic and wx keep their default values.
        /// </summary>
        public CurAttr(
            ref FtAttr pFtAttr)
        {
            level = pFtAttr.m_Level;
            maxHp = pFtAttr.m_HP;
            curHp = maxHp;
            curStr = pFtAttr.m_Str;
            curDef = pFtAttr.m_Def;
            curDex = pFtAttr.m_Dex;
            curAlg = pFtAttr.m_Alg;
            curExp = 0;
            upExp = pFtAttr.m_Exp;
        }



        /// <summary>
        /// Strips a level row from a: hp and the four combat stats drop by the row values, luck,
        /// spirituality, noetic, exp and wx pass through, and level is 0 until the following + sets
        /// it.
        /// </summary>
        public static
        CurAttr operator- (CurAttr a, FtAttr b)
        {
            CurAttr result = new CurAttr ();

            result.level = 0;
            result.maxHp = a.maxHp - b.m_HP;
            result.curHp = result.maxHp;
            result.curStr = a.curStr - b.m_Str;
            result.curDef = a.curDef - b.m_Def;
            result.curDex = a.curDex - b.m_Dex;
            result.curAlg = a.curAlg - b.m_Alg;
            result.curLucky = a.curLucky;
            result.curSpirituality = a.curSpirituality;
            result.curNoetic = a.curNoetic;
            result.curExp = a.curExp;
            result.upExp = b.m_Exp;
            result.wx = a.wx;

            return result;
        }

        /// <summary>
        /// Level and upExp come from the row and curHp is refilled to the new maxHp, so a level-up
        /// also heals. Example: maxHp 130 minus row hp 100 gives 30, plus next row hp 120 gives
        /// 150, with curHp 150.
        /// </summary>
        public static
        CurAttr operator + (CurAttr a, FtAttr b)
        {
            CurAttr result = new CurAttr ();

            result.level = b.m_Level;
            result.maxHp = a.maxHp + b.m_HP;
            result.curHp = result.maxHp;
            result.curStr = a.curStr + b.m_Str;
            result.curDef = a.curDef + b.m_Def;
            result.curDex = a.curDex + b.m_Dex;
            result.curAlg = a.curAlg + b.m_Alg;
            result.curLucky = a.curLucky;
            result.curSpirituality = a.curSpirituality;
            result.curNoetic = a.curNoetic;
            result.curExp = a.curExp;
            result.upExp = b.m_Exp;
            result.wx = a.wx;

            return result;
        }
    }

    /// <summary>
    /// Collects fractional stat gains from weapon combos and moves them into m_CurAttr one whole
    /// unit at a time; Init must set the owner before any Add first reaches 1.
    /// </summary>
    [Serializable]
    public class ComboAttr
    {
        Player _owner;

        [Tooltip("木武器Combo加血量")]
        public float _hp;                       // SX
        [Tooltip("金武器Combo加攻击")]
        public float _str;                      // ATK
        [Tooltip("土武器Combo加防御")]
        public float _def;                      // DEF
        [Tooltip("水武器Combo加命中")]
        public float _dex;                      // DEX
        [Tooltip("火武器Combo加闪避")]
        public float _alg;                      // AGL

        public ComboAttr ()
        {}

        public void Init(Player p)
        {
            _owner = p;
        }

        public void AddHp (float v)
        {
            // Example: _hp 0.7 plus 0.5 is 1.2, so maxHp and curHp each rise by 1 and 0.2 stays
            // for the next call; a negative v only lowers the stored fraction, since only totals
            // of 1 or more are applied.
            _hp += v;
            if (_hp >= 1) {                       // 增加的HP已达到一个单位
                _owner.m_CurAttr.maxHp += (int)_hp;
                _owner.m_CurAttr.curHp += (int)_hp;
                _hp -= (int)_hp;                    // 增加的HP已经统计进人物属性，归零并保留剩余值
            }
        }

        public void AddStr (float v)
        {
            _str += v;
            if (_str >= 1) {                      // 增加的攻击已达到一个单位
                _owner.m_CurAttr.curStr += (int)_str;       // 一个单位的攻击加成
                _str -= (int)_str;                  // 增加的攻击已经统计进人物属性，归零并保留剩余值
            }
        }

        public void AddDef (float v)
        {
            _def += v;
            if (_def >= 1) {                      // 增加的防值已达到一个单位
                _owner.m_CurAttr.curDef += (int)_def;       // 一个单位的防值加成
                _def -= (int)_def;                  // 增加的防值已经统计进人物属性，归零并保留剩余值
            }
        }

        public void AddDex (float v)
        {
            _dex += v;
            if (_dex >= 1) {                      // 增加的命中已达到一个单位
                _owner.m_CurAttr.curDex += (int)_dex;       // 一个单位的命中加成
                _dex -= (int)_dex;                  // 增加的命中已经统计进人物属性，归零并保留剩余值
            }
        }

        public void AddAlg (float v)
        {
            _alg += v;
            if (_alg >= 1) {                      // 增加的闪避已达到一个单位
                _owner.m_CurAttr.curAlg += (int)_alg;       // 一个单位的闪避加成
                _alg -= (int)_alg;                  // 增加的闪避已经统计进人物属性，归零并保留剩余值
            }
        }
    }

    [Header("Player属性")]
    public CurAttr m_CurAttr;

    public PlayerData m_Data;

    public PlayerData data { get { return m_Data; } }

    public ComboAttr m_ComboAttr = new ComboAttr();

    public ItemDrugData 					drugCut 			{ get; set; }

    public ItemDrugData 					jieyaoCut 			{ get; set; }

    public ItemDartData 					dartsCut 			{ get; set; }

    public Equip 		m_Equip 			= new Equip();		// 装备

    // 剧情中缓存变量名
    public string 							storyVar 			{ get; set; }

    public Skill 		m_Skill 			= new Skill();		// 技能

    public Cultivation 	m_Cultivation 		= new Cultivation();// 修为

    public EquipBuffer 	m_EquipBuff 		= new EquipBuffer();// 装备附加Buff

    public SmartLock 						smartLock 			{ get; set; } // 智能锁定

    /// <summary>
    /// Next hit of a basic-attack chain, set by a press during a 普攻 and cast by OnSkillFinish;
    /// OnSkillBreak clears it.
    /// </summary>
    private SkillNode 						autoNext;					// 自动衔接技能

    /// <summary>
    /// FSM of the charge object made on each allowed basic-attack press; OnJiQiBreak sends it a
    /// break event and destroys it.
    /// </summary>
    private PlayMakerFSM 					curJiQi;					// 当前集气对象

    /// <summary>
    /// Set by OnJiQiFinish once a charge completes; while it exists, a break releases the jiqiatk
    /// skill.
    /// </summary>
    private GameObject 						_jqBuffEffectObject;		// 集气完成效果

    private PlayMakerFSM 					_apcFSM;


    protected override
    ActorData	_data 				{	get { return m_Data; }	}
    public override
    PlayMakerFSM	aiFsm 			{	get { return _apcFSM; }	}
    public override
    int		level 					{	get { return m_CurAttr.level; }	}
    public override
    int		maxHP 					{	get { return m_CurAttr.maxHp; }	}
    public override
    int 	curHP 					{	get { return m_CurAttr.curHp; }	}
    public override
    int		wx 						{	get { return (int)m_CurAttr.wx; }	}
    public override
    int 	str 					{	get { return m_CurAttr.curStr + base.str; }	}
    public override
    int 	def 					{	get { return m_CurAttr.curDef + base.def; }	}
    public override
    int 	dex 					{	get { return m_CurAttr.curDex + base.dex; }	}
    public override
    int 	alg 					{	get { return m_CurAttr.curAlg + base.alg; }	}
    public override
    int		lucky					{	get { return m_CurAttr.curLucky + base.lucky; }	}

    public GameObject jqBuffEffectObject{	get { return _jqBuffEffectObject; }	}

    Vector3 _moveDir = Vector3.zero;
    public Vector3 moveDir          {   get { return _moveDir;  }   }

    Vector3 _keyDir = Vector3.zero;

    float _fightBlendCost = -1;     // 战斗姿势时长
    float _carryBlendCost = -1;     // 扛人，或者被扛时时长
    float _pushBlendCost = -1;      // 推门时时长


    public
    void Init (string storyvar, CurAttr ca)
    {
        // The virtual Init runs first to create smartLock and look up the PlayerAI FSM that later
        // handlers use.
        Init();

        m_CurAttr = ca;

        m_ComboAttr.Init(this);

        m_Equip.Init(this);
        m_Equip.SetData(null, null);

        m_Skill.Init(this);
        m_Skill.SetData(null, null);

        m_Cultivation.Init(this);

        m_EquipBuff.Init(this);

        // Runs after m_Equip.Init because the wx value is read from the equipment.
        UpdateWuXing();

        storyVar = storyvar;
        RefrashVar();
    }

    public override
    void Init ()
    {
        base.Init ();

        smartLock = new SmartLock (this);

        _apcFSM = BaseFun.GetFsm (gameObject, "PlayerAI");
    }

    public override
    void SetAI(bool bSet, bool ccSet)
    {
        base.SetAI(bSet, ccSet);

        // Taking AI (bSet) refreshes control state through UpdateGetCtrl; clearing it goes through
        // UpdateLeaveCtrl, which also breaks any skill or charge.
        if (bSet)
            UpdateGetCtrl();
        else
            UpdateLeaveCtrl();
    }

    public override
    void ResumeHp (int hp)
    {
        if(IsDead())
            return;

        // Example: curHp 90, maxHp 100 and hp 30 give 100; a negative hp stops at 0 instead of
        // going below.
        int newHp = Mathf.Clamp (m_CurAttr.curHp + hp, 0, m_CurAttr.maxHp);
        int realHp = newHp - m_CurAttr.curHp;
        m_CurAttr.curHp = newHp;
        base.ResumeHp(hp);
    }

    public override
    void OnRelive(bool bEffect)
    {
        if(bEffect)
        {
            GameObject reliveEff = ResMgr.CreateObject(myTr, ResMgr.solidData.ote_relive);
            Destroy(reliveEff, 1.5f);
        }

        m_Buffer.Clear();
        // Hp is refilled before SetAI so that UpdateGetCtrl, which enables the AI FSM only for a
        // live player, sees this one as alive.
        m_CurAttr.curHp = m_CurAttr.maxHp;
        SetAI(true, true);
        curSkill = null;

        base.OnRelive(bEffect);
    }

    public override
    bool IsDead ()
    {
        return m_CurAttr.curHp <= 0;
    }

    public override
    bool OnDeath ()
    {
        // Death effects run only when the base accepts the death; the method returns true either
        // way.
        if (base.OnDeath())
        {
            data.m_DeathSE.Bind(this, 1.2f);
            ani.Play ("die", -1, 0);
            _apcFSM.enabled = false;

            Destroy(_jqBuffEffectObject);

            if (ResMgr.curCtrlPlayer == this)
                StartCoroutine (SwitchOtherDelay ());
        }

        return true;
    }

    IEnumerator SwitchOtherDelay()
    {
        // Control moves to another team member 0.618 s after death, with the character controller
        // disabled just before the switch.
        yield return new WaitForSeconds (0.618f);
        cc.enabled = false;
        Team.Get.SwitchPlayer ();
    }

    public
    void UpdateGetCtrl ()
    {
        // bLive is true for the controlled player: its AI FSM is off and its audio is at full
        // volume, while others run AI if alive and play at 0.3.
        bool bLive = ResMgr.curCtrlPlayer == this;

        _apcFSM.enabled = !bLive && !IsDead();
        cc.enabled = true;
        ads.volume = bLive ? 1f : .3f;

        curSkill = null;
    }

    public 
    void RefrashVar()
    {
        // storyVar must be non-null here; only a non-empty name registers this object globally
        // under that name.
        if (storyVar.Length > 0)
            BaseFun.SetGlobalGameObject (storyVar, gameObject);
    }

    public 
    void UpdateWuXing()
    {
        m_CurAttr.wx = m_Equip.GetWuXing();
    }

    public
    void UpdateLeaveCtrl ()
    {
        _apcFSM.enabled = false;
        cc.enabled = false;

        OnSkillBreak ();
        OnJiQiBreak ();

        MoveStop();
    }

    public 
    void OnAddExp (int exp, ExpType expType)
    {
        if (expType == ExpType.Fight) {
            // Fight exp sends a sixth, by integer division, to cultivation and the full amount to
            // curExp: 100 exp gives 16 cultivation. Other kinds go wholly to cultivation.
            m_Cultivation.OnAddExp (exp / 6, expType);

            m_CurAttr.curExp += exp;
            // One level is gained per call; any surplus still above the new upExp waits for the
            // next Fight exp.
            if (m_CurAttr.curExp >= m_CurAttr.upExp) {
                OnLevelUp ();
            }
        } else {
            m_Cultivation.OnAddExp (exp, expType);
        }
    }

    public
    void OnLevelUp()
    {
        // The surplus carries over: curExp 120 with upExp 100 leaves 20. The current level's row
        // is removed before the row for level+1 is added, and upExp then comes from the new row.
        m_CurAttr.curExp -= m_CurAttr.upExp;
        CurAttr curAttr = m_CurAttr - CsvMgr.QueryFtAttr (m_Data.ID, m_CurAttr.level);
        m_CurAttr = curAttr + CsvMgr.QueryFtAttr (m_Data.ID, m_CurAttr.level + 1);

        data.OnLevelUp (this);

        GameObject levelUpEffect = ResMgr.CreateObject (bpBuff, ResMgr.solidData.ote_levelup);
        Destroy (levelUpEffect, 5f);
    }

    public 
    void MoveStop ()
    {
        _keyDir = Vector3.zero;

        if (astate <= AState.BaseLine)
            ani.Play ("idle");
    }

    public 
    void OnMoving (Vector3 dir)
    {
        Vector3 nd = dir;
        // Flattened so the character never tilts or moves vertically; _keyDir keeps the last input
        // for smart facing even when the state blocks movement.
        nd.y = 0;

        _keyDir = nd;

        if (astate <= AState.BaseLine)
        {
            // _moveDir is used once by Process and then zeroed, so movement needs an OnMoving call
            // every frame; during Roll the input only turns the character.
            _moveDir = nd;
            myTr.LookAt (transform.position + nd);
            ani.Play ("run");
        }
        else if (astate == AState.Roll)
            myTr.LookAt (transform.position + nd);
    }

    public 
    void OnJiaoHu ()
    {
        if (astate < AState.Roll)
            JiaoHuObj ();
    }

    public 
    void OnPuGongDown ()
    {
        // While carrying, pushing or in the safe area, the attack button acts as interact.
        if (_carryBlendCost > 0 || _pushBlendCost > 0 || Team.Get.insafearea)
        {
            JiaoHuObj();
            return;
        }

        if (astate >= AState.Inter || astate == AState.PickUp)
            return;

        // A charge object starts on each allowed press, before the chain or interact decision
        // below.
        if (m_Skill.jiqi != null)
            curJiQi = m_Skill.jiqi.Cast (gameObject, null);
        // While a basic attack (普攻) is playing, the press only queues its next hit in the chain,
        // which runs when the current one finishes; during any other skill it does nothing.
        if (curSkill)
        {
            if(curSkill.m_Type == SkillNode.SlotType.普攻)
                autoNext = curSkill.m_Next;
        }
        else if (smartLock.SmartTarget(3) == null && ResMgr.jiaohu.Count > 0)
        {
            // When SmartTarget(3) finds nothing and the interact list is not empty, the press
            // interacts instead of attacking.
            JiaoHuObj ();
        }
        else if (m_Skill.pugong)
        {
            // Starting a new chain clears any queued hit before casting the first 普攻.
            curSkill = m_Skill.pugong;
            autoNext = null;
            GameObject tar =  smartLock.FaceToSmart (ref _keyDir, curSkill.m_TargetType);
            curSkill.Cast (gameObject, tar);
        }
    }

    void JiaoHuObj ()
    {
        if (ResMgr.jiaohu.Count > 0)
        {
            PlayMakerFSM FSM = ResMgr.jiaohu [0].GetComponent<PlayMakerFSM> ();
            if (FSM)
            {
                FaceTo (FSM.transform.position);
                FSM.SendEvent ("PLAYER_JIAOHU");
            }

            OnJiQiBreak ();
        }
    }

    void Cast(SkillNode sn)
    {
        // No cast runs while a carry or push pose is active. Charge and current skill are broken
        // first, so a finished charge releases jiqiatk before sn replaces it as curSkill.
        if (sn && _carryBlendCost <= 0 && _pushBlendCost <= 0)
        {
            OnJiQiBreak();
            OnSkillBreak();
            curSkill = sn;

            Team.Get.sp -= curSkill.m_CostSP;
            Team.Get.xp -= curSkill.m_CostXP;

            GameObject tar = null;
            // attacking targets use the manual lock, smart targets face the smart pick, and other
            // types cast with a null target.
            if (curSkill.m_TargetType == TarType.attacking)
            {
                tar = smartLock.manualAttakingTarget;
                if (tar)
                    FaceTo(tar.transform.position);
            }
            else if (curSkill.m_TargetType == TarType.smart)
            {
                tar = smartLock.FaceToSmart (ref _keyDir, curSkill.m_TargetType);
            }
            curSkill.Cast (gameObject, tar);
        }
    }

    public 
    void OnRoll ()
    {
        // Each input gate compares astate with its own threshold: roll below Inter, the skill
        // slots below Roll, the XP skill below Hurt.
        if (astate < AState.Inter)
            Cast (m_Skill.roll);
    }

    public 
    void OnSkill1Down ()
    {
        if (astate < AState.Roll)
            Cast (m_Skill.skill1);
    }

    public 
    void OnSkill2Down ()
    {
        if (astate < AState.Roll)
            Cast (m_Skill.skill2);
    }

    public 
    void OnFaBaDown ()
    {
        if (astate < AState.Roll)
            Cast (m_Skill.fabaoSkill);
    }

    public 
    void OnSkill3Down()
    {
        if (astate < AState.Roll)
            Cast (m_Skill.skill3);
    }

    public 
    void OnSkillXPDown ()
    {
        if (astate < AState.Hurt)
            Cast (m_Skill.xpskill);
    }

    public 
    void OnJiQiBreak()
    {
        if (curJiQi)
        {
            curJiQi.SendEvent("PLAYER_SKILL_ONBREAK");
            Destroy (curJiQi.gameObject);
        }

        // A finished charge is released rather than dropped: its effect is removed and jiqiatk is
        // cast at the smart target and becomes curSkill.
        if (_jqBuffEffectObject)
        {
            Destroy(_jqBuffEffectObject);
            GameObject tar = smartLock.FaceToSmart(ref _keyDir, m_Skill.jiqiatk.m_TargetType);
            m_Skill.jiqiatk.Cast(gameObject, tar);

            curSkill = m_Skill.jiqiatk;
        }
    }
    
    void OnJiQiFinish(GameObject jqbObj)
    {
        _jqBuffEffectObject = jqbObj;
    }

    public override 
    void OnSkillBreak ()
    {
        base.OnSkillBreak();

        autoNext = null;
    }

    public
    override void OnSkillFinish ()
    {
        base.OnSkillFinish ();

        // A hit queued during the last 普攻 is cast here and faces the smart target anew.
        if (autoNext)
        {
            curSkill = autoNext;
            autoNext = null;
            GameObject tar = smartLock.FaceToSmart(ref _keyDir, curSkill.m_TargetType);
            curSkill.Cast (gameObject, tar);
        }
    }

    public override 
    void OnHitSomeOne(GameObject other)
    {
        // Hits count only while a skill is current; skills with m_SetAITarget also make the hit
        // object the lock target.
        if (curSkill)
        {
            if(curSkill.m_SetAITarget)
                smartLock.AttackTarget(this, other);

            curSkill.HitOther(gameObject, other);
        }
    }

    public override 
    void OnDamage (DamageParam p)
    {
        // Rolling blocks all incoming effects, healing included.
        if(astate == AState.Roll)
            return;

        FightPose (5);
        smartLock.DamageSource (this, p.killer);

        // The miss roll applies only to positive damage, so heals always land.
        if(p.skill.m_Damage > 0 && p.skill.IsMiss(p.killerActor, this))
        {
            DamagePopup missPopup = ResMgr.CreateObject<DamagePopup>(bpTop, ResMgr.solidData.miss);
            missPopup.CreateStringPopup ("闪避", myTr);
        }
        else
        {
            int real = p.skill.GetDamage (p.killerActor, this);
            real = BaseFun.DamageFixedByDCLevel(real);

            // A negative skill damage or a negative result after fixing heals by its absolute
            // value through ResumeHp.
            if(p.skill.m_Damage < 0 || real < 0)             // 恢复或者恢复与加成为负数
                ResumeHp (-real);
            else
            {
				Team.Get.xp++;
                real = DamageFixed(real);

                DamageFlyFont(real, FFType.ByEnemy);
                DamageApply(real);

                DamageBuffer(p);
				p.skill.m_HurtSE.Bind (this, 1.2f);
                _apcFSM.SendEvent ("PLAYER_ONHIT");
                
                // The reaction chance is m_HitRate percent: with 30, Range(0, 100) gives 0 to 99
                // and 30 of those pass; a luck check can also force it. HitFly breaks the current
                // skill before the base reaction.
                bool bSucceed = UnityEngine.Random.Range(0, 100) < p.skill.m_HitRate || BaseFun.CheckByLuck(p.killerActor, this);
                if (bSucceed)
                {
                    if(p.skill.m_HurtState == AState.HitFly)
                        OnSkillBreak();

                    base.OnDamage(p);
                }
            }
        }
    }

    public override 
    void OnTrapDamage (TrapDamageParam tdp)
    {
        tdp.damage = DamageFixed(tdp.damage);
        DamageFlyFont(tdp.damage, tdp.flyFontType);
        DamageApply(tdp.damage);
        base.OnTrapDamage(tdp);
    }

    public 
    void FightPose(float dur)
    {
        // Each pose call only lengthens its timer: with 3 s left, 5 sets 5 while 2 changes
        // nothing; a duration of 0 or less ends it and resets Blend to 0.
        if (_fightBlendCost < dur)
            _fightBlendCost = dur;
        else if (dur <= 0)
        {
            _fightBlendCost = 0;
            ani.SetFloat ("Blend", 0);
        }
    }

    public 
    void CarrayPose (float dur)
    {
        if (_carryBlendCost < dur)
            _carryBlendCost = dur;
        else if (dur <= 0)
        {
            _carryBlendCost = 0;
            ani.SetFloat ("Blend", 0);
        }
    }

    public 
    void PushPos (float dur)
    {
        if (_pushBlendCost < dur)
            _pushBlendCost = dur;
        else if (dur <= 0)
        {
            _pushBlendCost = 0;
            ani.SetFloat ("Blend", 0);
        }
    }

    int DamageFixed (int hp)
    {
        // The controlled player takes full damage and others a tenth, truncated: 25 becomes 2.
        float rate = this == ResMgr.curCtrlPlayer ? 1f : .1f;
        return (int)(hp * rate);
    }

    void DamageFlyFont (int damage, FFType ffType)
    {
        GameObject go = ffType == FFType.ByPoison ? ResMgr.solidData.byPoison : ResMgr.solidData.byEnemy;
        DamagePopup damagePopup = ResMgr.CreateObject<DamagePopup>(bpTop, go);
        damagePopup.CreateDamagePopup (damage, myTr);
    }

    void DamageApply (int damage)
    {
        // 扣血
        bool isAlive = !IsDead();
        m_CurAttr.curHp -= damage;

        // isAlive is read before subtracting so OnDeath fires only on the hit that crosses 0, not
        // on later hits to a dead player.
        if (isAlive && m_CurAttr.curHp <= 0)
        {
            m_Buffer.Clear();
            OnDeath();
        }
    }

    protected override
    void Process ()
    {
        float spd = data.Speed * m_SpeedFactor;

        // Pose priority is carry, then push, then fight, with Blend 2, 3 and 1; carrying halves
        // speed and pushing fixes it at 2. Blend returns to 0 in the frame a timer runs out.
        if (_carryBlendCost > 0)
        {
            _carryBlendCost -= Time.deltaTime;
            ani.SetFloat ("Blend", _carryBlendCost > 0 ? 2f : 0);
            if(_carryBlendCost > 0)
                spd /= 2;
        }
        else if (_pushBlendCost > 0)
        {
            _pushBlendCost -= Time.deltaTime;
            ani.SetFloat ("Blend", _pushBlendCost > 0 ? 3f : 0);
            if(_pushBlendCost > 0)
                spd = 2f;
        }
        else if (_fightBlendCost > 0)
        {
            _fightBlendCost -= Time.deltaTime;
            ani.SetFloat ("Blend", _fightBlendCost > 0 ? 1f : 0);
        }

        if (cc.enabled)
        {
            cc.Move (_moveDir * spd * Time.deltaTime);
            _moveDir = Vector3.zero;
        }

        base.Process ();
    }
}
