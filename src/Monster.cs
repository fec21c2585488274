/*
 * Enemy actor: Start calls Init, which loads fight attributes for the level and prepares the AI
 * FSM. Init also enables AI according to the global switch. OnDamage rolls a miss, computes damage
 * (negative heals), and doubles back hits. It shows a popup, then subtracts HP through DamageApply
 * and may apply a buff and a hit reaction. When HP first drops to zero DamageApply calls OnDeath,
 * or defers it to the end of a frame lock. OnDeath grants experience and other rewards.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class Monster : Actor {
    [Header("Monster属性")]
    //等级
    public int m_Level;
    //幸运值
    public int m_Lucky;
    public MonsterData m_Data;

    private PlayMakerFSM m_AIFSM;
    private Transform m_Weapon;
    //生命恢复和消耗值
    private float m_curHp;
    //战斗属性
    private FtAttr m_FightAttr;
    /// <summary>
    /// Set when the killing blow was a back hit; OnDeath then doubles the experience reward.
    /// </summary>
    private bool m_backKill;
    private ActorData.WXAttr m_killerWXAttr;
    /// <summary>
    /// Remembers a SetAI request made before the FSM exists so Init can apply it.
    /// </summary>
    private bool m_aiState = true;

    protected override ActorData _data { 
        get { return m_Data; } 
    }

    /// <summary>
    /// Hides the base data with the typed MonsterData; both return m_Data.
    /// </summary>
    public MonsterData data {
        get {
            return m_Data;
        }
    }

    public override PlayMakerFSM aiFsm {
        get { return m_AIFSM; }
    }

    public override int level {
        get {
            return m_Level;
        }
    }

    public override int maxHP {
        get {
            return m_FightAttr.m_HP;
        }
    }

    public override int curHP {
        get {
            return (int)m_curHp;
        }
    }

    public override int wx {
        get {
            return (int)data.WuXing;
        }
    }

    public override int str {
        get {
            return m_FightAttr.m_Str + base.str;
        }
    }

    public override int def {
        get {
            return m_FightAttr.m_Def + base.def;
        }
    }

    public override int dex {
        get {
            return m_FightAttr.m_Dex + base.dex;
        }
    }

    public override int alg {
        get {
            return m_FightAttr.m_Alg + base.alg;
        }
    }

    public override int lucky {
        get {
            // A positive m_Lucky wins; otherwise the attribute level is used, and temporary lucky
            // bonuses are not added.
            return m_Lucky > 0 ? m_Lucky : m_FightAttr.m_Level;
        }
    }

    void Start () {
        Init ();
    }

    public override void Init () {
        base.Init ();
        SetLevel(m_Level);
        m_backKill = false;
        m_killerWXAttr = ActorData.WXAttr.无;
        m_Weapon = BaseFun.FindChild (myTr, "Weapon");
        m_AIFSM = GetComponent<PlayMakerFSM> ();
        //初始化fsm,对行为进行初始化
        data.Init (m_AIFSM);
        // The AI is on only if it was not turned off earlier and the global monster AI switch
        // allows it.
        SetAI(m_aiState && ResMgr.monAI, true);
    }

    public void SetLevel(int level){
        m_Level = level;
        if(m_Level > 0){
            // Levels above zero look up attributes by monster type and level; a level of 0 or less
            // takes the data's defaults and adopts their level. Either way HP is refilled.
            m_FightAttr = CsvMgr.QueryMonsterAttr(data.monType, m_Level);
            m_curHp = m_FightAttr.m_HP;
        } else {
            //等级控制没有起效
            m_FightAttr = data.FightAttribute;
            m_curHp = m_FightAttr.m_HP;
            //对等级进行控制
            m_Level = m_FightAttr.m_Level;
        }
    }

    public override void ResumeHp(int hp){
        if(IsDead())
            return;
        
        // Example: 80 of 100 HP plus 50 ends at 100; the popup still shows the requested 50.
        float curMust = Mathf.Clamp(m_curHp+hp, 0f, m_FightAttr.m_HP);
        m_curHp = curMust;
        
        base.ResumeHp (hp);
    }

    public override void OnRelive(bool bEffect){
        gameObject.SetActive (true);
        m_curHp = m_FightAttr.m_HP;
        SetAI(true, true);
        base.OnRelive (bEffect);
    }

    public override bool IsDead () {
        return m_curHp <= 0;
    }

    public override void KillMySelf(bool playDeath){
        if (playDeath) {
            // Shows a must-kill popup of one more than the remaining HP, then goes through the
            // full OnDeath with its rewards.
            DamageFlyFont (curHP+1, true, FFType.ByMustKill);
            m_curHp = -1;
            OnDeath ();
        } else {
            // The silent path uses the base death only, so there is no explosion, experience or
            // FSM event, and the object is deactivated.
            if (base.OnDeath ()) {
                m_curHp = -1;
                cc.enabled = data.ccOnDeath;
                funUnLockFrameAction -= OnDeath;
                astate = AState.Die;
                data.m_DeathSE.Bind (this, 1.2f);
                gameObject.SetActive (false);
            }
        }
    }

    public override bool OnDeath () {
        // Runs before the veto check, so it happens even when funDeathAction refuses the death.
        data.Explode(this, m_backKill, m_killerWXAttr);
		if(base.OnDeath ()){
			cc.enabled = data.ccOnDeath;
			// Removes the deferred handler so a later frame unlock does not run death again.
			funUnLockFrameAction -= OnDeath;
           
			// Example: 30 experience becomes 60 after a back kill.
			Singleton<Team>.Get.AddExp((m_backKill?2:1)*m_FightAttr.m_Exp, m_FightAttr.m_Level, ExpType.战斗经验);
			if (ResMgr.gevent.Contains (UIEvent.数据_BOOK_悟性)
			    || ResMgr.gevent.Contains (UIEvent.数据_BOOK_力量)) {
				Singleton<Team>.Get.xp += 2;
			}
			m_AIFSM.SendEvent ("PLAYER_ONDEAD");
			if (ResMgr.gevent.Contains (UIEvent.数据_BOOK_必杀斩击)) {
				BaseFun.FlyJiQi (myTr.position + Vector3.up, myTr.forward, Random.Range (1, 3));
			}
			astate = AState.Die;
			data.m_DeathSE.Bind (this, 1.2f);

		}
        // Returns true whether or not the base death went through.
        return true;
    }

    //已某个条件触发 当技能效果对 怪物产生作用的时候     被动攻击也需要枚举
    public override void OnDamage (DamageParam p) {
        if(IsDead())return;
        if (p.skill.IsMiss (p.killerActor, this)) {
            DamagePopup msp = ResMgr.CreateObject<DamagePopup>(bpTop, ResMgr.solidData.miss);
            msp.CreateStringPopup("闪避", myTr);
        } else {
            int damage = p.skill.GetDamage (p.killerActor, this);
            //加血的技能
            if (damage < 0) {
                ResumeHp (-damage);
            } else {
                if (p.bBackHit){
                    // Example: 100 damage from behind becomes 200 before the popup and HP change.
                    damage *= 2;
                }
                m_killerWXAttr = (ActorData.WXAttr)p.killerActor.wx;
                DamageFlyFont (damage, (p.killerActor == ResMgr.curCtrlPlayer), p.bBackHit?FFType.ByBack:FFType.Null);
                DamageApply (damage, p.bBackHit);
                DamageBuffer (p);
                p.skill.m_HurtSE.Bind (this, 1.2f);
                
                if (p.killerActor is Player) {
                    BaseFun.SetLocalGameObject (m_AIFSM, "v_target", p.killerActor.gameObject);
                    Player pc = p.killerActor as Player;
                    // The attacking player's equipment develops by the square root of the damage,
                    // e.g. 100 damage adds 10.
                    pc.m_Equip.AddDevelop (Mathf.Sqrt (damage));
                    if (p.killerActor == ResMgr.curCtrlPlayer) {
                        Singleton<Team>.Get.m_Combo.Attack ();
                    }
                }
                // A skill marked as interruptible is broken while singing.
                if(astate == AState.Sing && curSkill && curSkill.m_SingIntrrp){
                    OnSkillBreak();
                }
                
                bool skillFinished = curSkill == null || curSkill.m_SingIntrrp;
                bool stateHitFixed = p.skill.m_HurtState == AState.Hit &&  data.CanHit;
                bool stateHitFly = p.skill.m_HurtState == AState.HitFly &&  data.CanHitFly;
                bool curHit = UnityEngine.Random.Range (0, 100) < p.skill.m_HitRate || BaseFun.CheckByLuck(p.killerActor, this);
                   
				// A hit reaction needs all of these: current state at or below the skill's hurt
				// state, no skill running or an interruptible one, data allowing that reaction,
				// and a passing hit-rate roll or luck check.
				if (astate <= p.skill.m_HurtState && skillFinished) {
					if (stateHitFixed || stateHitFly) {
						if (curHit) {
							m_AIFSM.SendEvent ("PLAYER_ONHIT");
							base.OnDamage (p);
						} 
					}
				}
            }
        }
    }

    public override void OnTrapDamage(TrapDamageParam tdp){
        // Trap damage skips the miss check and back-hit doubling and leaves the killer element
        // unchanged.
        DamageFlyFont (tdp.damage, false, tdp.flyFontType);
        DamageApply (tdp.damage, false);
        base.OnTrapDamage (tdp);
    }

    void DamageFlyFont(int damage, bool curCtrl, FFType flyFontType){
        // Back hit, poison and must-kill popups take priority; otherwise the colour depends on
        // whether the controlled player dealt the damage.
        DamagePopup msp = null;
        if (flyFontType == FFType.ByPoison) {
            msp = ResMgr.CreateObject<DamagePopup> (bpTop, ResMgr.solidData.byPoison);
        } else if (flyFontType == FFType.ByBack) {
            msp = ResMgr.CreateObject<DamagePopup> (bpTop, ResMgr.solidData.baoji);
        } else if (flyFontType == FFType.ByMustKill) {
            msp = ResMgr.CreateObject<DamagePopup> (bpTop, ResMgr.solidData.bisha);        
        } else if (curCtrl) {
            msp = ResMgr.CreateObject<DamagePopup> (bpTop, ResMgr.solidData.byPlayer);	
        } else {
            msp = ResMgr.CreateObject<DamagePopup> (bpTop, ResMgr.solidData.byFriend);	
        }
        msp.CreateDamagePopup (damage, myTr);
    }

    void DamageApply(int damage, bool backHit){
        // Alive is captured before subtracting, so death starts only on the blow that crosses
        // zero, not on later hits to a dead monster.
        bool bl = !IsDead ();
        m_curHp -= damage;
        if (bl && m_curHp <= 0) {
            m_backKill = backHit;
            m_Buffer.Clear ();
            // A frozen animator delays death until LockFrame(false) runs the callback, so the
            // death plays after the frame lock ends.
            if (ani.speed > 0) {
                OnDeath ();
            } else {
                funUnLockFrameAction += OnDeath;
            }
        }
    }

    public override void ActiveWeapon (bool bActive) {
        if (m_Weapon) {
            m_Weapon.gameObject.SetActive (bActive);
        }
    }

    public override void OnHitSomeOne(GameObject other){
		if (curSkill && astate == AState.Cast) {
			curSkill.HitOther (gameObject, other);
		}
    }

    public override void SetAI (bool bSet, bool ccSet) {
        base.SetAI (bSet, ccSet);
        if (m_AIFSM) {
            // The FSM only runs while alive, even when AI is requested.
            m_AIFSM.enabled = bSet && !IsDead();
        } else {
            m_aiState = bSet;
        }
    }
}
