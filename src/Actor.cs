/*
 * Base component for the game's characters: Init caches the Animator, CharacterController,
 * AudioSource, attach points and the original layers of all child colliders and renderers, and
 * must run before Update does anything, since Update only calls Process once Init has set the flag
 * and while IsDead is false. Process decays the knock-back velocity that OnDamage and OnTrapDamage
 * store and, while the actor is moving, shoves lighter neighbours aside. Subclasses supply the
 * data, the AI FSM, HP and death checks. They also drive death through OnDeath, which a
 * funDeathAction callback can veto. Stat getters return the temporary TempAttr values plus one
 * unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HutongGames.PlayMaker;

public abstract class Actor : MonoBehaviour {
    [Header("Actor属性")]
    [Tooltip("模型ID")]
    public int m_ShowID;

    /// <summary>
    /// Backing field for astate; read and write it through the property so the frame-lock rule
    /// applies.
    /// </summary>
    private AState _astate;
    /// <summary>
    /// Animator speed to restore when a frame lock ends; OnSpeed and OnScale set it, OnResetScale
    /// puts it back to 1.
    /// </summary>
    protected float m_SpeedFactor = 1f;
    private bool _bInit;
    //transform赋值
    private Transform _myTr;
    private Transform _bpTop;
    private Transform _bpBuff;
    private Transform _bpFocal;
    /// <summary>
    /// Cached in Init as the controller radius times the larger of the x and z scale, so crowd
    /// checks use world size.
    /// </summary>
    private float ccRadius;
    private Transform _bpFire;
    /// <summary>
    /// Controller height and center as they were in Init; OnResetScale restores them after OnScale
    /// changes them.
    /// </summary>
    private float ccHeight;
    private Vector3 ccCenter;
    [Tooltip("Buffer状态管理")]
    public Buffer m_Buffer = new Buffer();

    public class TempAttr {
        public int str;
        public int def;
        public int dex;
        public int alg;
        public int lucky;
    }
    public TempAttr m_TempAttr = new TempAttr();
    /// <summary>
    /// Knock-back velocity in world units per second; Process shrinks each axis toward zero by 9.8
    /// per second and moves the controller by it.
    /// </summary>
    private Vector3 m_AccSpeed = Vector3.zero;

    public abstract void OnHitSomeOne(GameObject other);

    public virtual void KillMySelf(bool playDeath) {}
    public virtual void ActiveWeapon(bool bActive) {}

    //前提使用player NPC Monster
    //取数据的方法，属性
    protected virtual ActorData _data { get {return null; } }
    /// <summary>
    /// Null in this class; subclasses return their own data asset, and OnDeath and Process depend
    /// on it being set.
    /// </summary>
    public virtual ActorData data { get { return _data; } }
    //walk操作
    public GameObject walkAlong { get; set; } 

    public virtual int level {
        get { return 1; }
    }

    public virtual int maxHP {
        get { return 1; }
    }

    public virtual int curHP {
        get { return 1; }
    }

    public virtual int wx {
        get { return 0; }
    }

    //私有 ActorData静态数据 TempAttr 临时值
    public virtual int str {
        // Temporary bonus plus a base of one, so with an all-zero TempAttr the stat is 1.
        get { return m_TempAttr.str + 1; }
    }

    public virtual int def {
        get { return m_TempAttr.def + 1; }
    }

    public virtual int dex {
        get { return m_TempAttr.dex + 1; }
    }

    public virtual int alg {
        get { return m_TempAttr.alg + 1; }
    }

    public virtual int lucky {
        get { return m_TempAttr.lucky + 1; }
    }

    //相关属性
    public ActorFace face { get; set; }

    public SkillNode curSkill { get; set; }
    public PlayMakerFSM skillFsm { get; set; }

    public AState astate { 
        get { return _astate; }
        set {
			// The comparison depends on AState's declaration order: while the animator is frozen,
			// any state ordered before MagicSkill is stored as LockFrame instead, e.g. setting Hit
			// with ani.speed 0 leaves LockFrame.
			if(ani && ani.speed == 0 && value < AState.MagicSkill){
				_astate = AState.LockFrame;
			} else {
				_astate = value;
			}
        }
    }

    public SpeState speState { get; set; }

    public Animator ani { get; private set; }
    public CharacterController cc { get; private set; }
    public AudioSource ads { get; private set; }

    /// <summary>
    /// Consulted by OnDeath: when set and returning false, the death is refused and OnDeath returns
    /// false.
    /// </summary>
    public Func<bool> funDeathAction { get; set; }
    public Func<ItemData, bool> funOnUseItem { get; set; }
    /// <summary>
    /// Invoked by LockFrame(false) after the animator resumes; Monster adds its OnDeath here to
    /// finish a death that happened during a frozen frame.
    /// </summary>
    public Func<bool> funUnLockFrameAction { get; set; }

    public Transform myTr{ get { return _myTr;}}
    public Transform bpTop { get { return _bpTop;}}
    public Transform bpBuff { get { return _bpBuff;}}
    public Transform bpFocal { get { return _bpFocal;}}

    public float radius {get { return ccRadius; }}
    //隐藏物体
    private HashSet<Renderer> m_HideRenderers = new HashSet<Renderer> ();

    private class LayerObj { 
        public GameObject obj;
        public int layer;
    }
    /// <summary>
    /// Filled by Init: colliders first, then renderers, each with the layer it had then;
    /// RestoreLayer writes those layers back and needs Init to have run.
    /// </summary>
    private LayerObj[] layParts;

    //当调用初始化的时候，初始化那个类此初始化的对象
    public virtual void Init () {
        _bInit = true;
        _myTr = transform;
        ani = GetComponent<Animator> ();
        cc = GetComponent<CharacterController>();
        // Example: radius 0.5 with local scale (1.5, 1, 1.2) gives 0.75; without a
        // CharacterController radius, height and center fall back to zero.
        ccRadius = cc ? cc.radius*Mathf.Max(_myTr.localScale.x,_myTr.localScale.z) : 0f;
        ccHeight = cc ? cc.height : 0;
        ccCenter = cc ? cc.center : Vector3.zero;
        ads = GetComponent<AudioSource>();
        if(!ads){
            ads = gameObject.AddComponent<AudioSource>();
        }
        _bpTop = BaseFun.GetBP(_myTr, "BP_Top", true);
        _bpBuff = BaseFun.GetBP(_myTr, "BP_Buff", true);
        _bpFire = BaseFun.GetBP(_myTr, "BP_Fire", false);
        // A new focal point is made under the actor at 60 percent of BP_Top's local height, e.g.
        // top at y 2 puts the focal point at y 1.2.
        _bpFocal = new GameObject("BP_Focal").transform;
        _bpFocal.SetParent(_myTr);
        _bpFocal.localRotation = Quaternion.identity;
        _bpFocal.localPosition = Vector3.up*_bpTop.localPosition.y*0.6f;
        // The face plane is created under BP_Top at half scale and starts hidden.
        face = ResMgr.CreateObject<ActorFace>(bpTop, ResPath.UI_FacePlane);
        face.Scale(0.5f);
        face.Hide();

        m_Buffer.Init (this);
        
        Collider[] cps = GetComponentsInChildren<Collider>();
        Renderer[] avs = GetComponentsInChildren<Renderer>();
        // One slot per collider and per renderer; a GameObject that has both is stored twice with
        // the same layer, which restores harmlessly.
        layParts = new LayerObj[cps.Length+avs.Length];
        for(int i =0; i < cps.Length; i++){
            layParts[i] = new LayerObj();
            layParts[i].obj = cps[i].gameObject;
            layParts[i].layer = cps[i].gameObject.layer;
        }
        for(int i =0; i < avs.Length; i++){
            layParts[i+cps.Length] = new LayerObj();
            layParts[i+cps.Length].obj = avs[i].gameObject;
            layParts[i+cps.Length].layer = avs[i].gameObject.layer;
        }
    } 
    public void RestoreLayer(){
        foreach(LayerObj lo in layParts){
            lo.obj.layer = lo.layer;
        }
    }
    //设置actor对象 使用fsm的变量存储
    public void SetFsmVar(string varName, GameObject go) { 
        // Writes the object into a local variable of the AI FSM that the subclass returns from
        // aiFsm.
        BaseFun.SetLocalGameObject(aiFsm, varName, go);
    }

    public abstract PlayMakerFSM aiFsm { get; }

    public virtual void ResumeHp(int hp)
    {
        // Only shows the healing popup; HP itself is changed by the subclass override before it
        // calls this.
        DamagePopup popup = ResMgr.CreateObject<DamagePopup>(bpTop, ResMgr.solidData.jiaxue);
        popup.CreateResumePopup(hp, _myTr);
    }

    public virtual void ResumeState(SpeState state) {
        m_Buffer.ResumeState(state);
    }

    public virtual void OnRelive(bool bEffect){
        astate = AState.Idle;
        speState = SpeState.无;
        // Re-enables the controller that a death may have disabled so the actor can move and
        // collide again.
        cc.enabled = true;
    }
    public virtual void OnSpeed(float speed) {
        m_SpeedFactor = speed; 
        if (astate != AState.LockFrame) {
            // While frame-locked the animator stays frozen; the new factor takes effect when
            // LockFrame(false) copies it back.
            ani.speed = speed;
        }
    }
    
    public virtual void OnScale(float s) {
        m_SpeedFactor = s;
        myTr.localScale = new Vector3(s,s,s);
        // Height and center are divided by the scale factor, and OnResetScale restores the values
        // cached in Init rather than multiplying back.
        cc.height /= s;
        cc.center = cc.center/s;
    }
    public virtual void OnResetScale(){
        m_SpeedFactor = 1f;
        // The reset scale is fixed at 1.5 on every axis, not the scale the object had before
        // OnScale.
        myTr.localScale = Vector3.one*1.5f;
        cc.height = ccHeight;
        cc.center = ccCenter;
    }

    public virtual void OnHide(bool bHide) {
        if (bHide) {
            // Only renderers present at hide time are recorded; the HashSet keeps a renderer from
            // being stored twice when OnHide(true) repeats.
            Renderer[] avs = GetComponentsInChildren<Renderer>();
            foreach(Renderer v in avs){
                v.enabled = false;
                m_HideRenderers.Add(v);
            }
        } else {
            foreach(Renderer v in m_HideRenderers){
                // Renderers destroyed while hidden compare as null in Unity and are skipped.
                if(v){ v.enabled = true;}
            }
            m_HideRenderers.Clear();
        }
    }
    
    public virtual bool OnDeath() {    
        // The current skill is broken before the death check, so it is interrupted even when
        // funDeathAction vetoes the death.
        OnSkillBreak ();
        if(funDeathAction == null || funDeathAction() ){
            astate = AState.Die;
            speState = SpeState.无;
            // Clears everything spawned under BP_Fire.
            BaseFun.DestroyAllChild(_bpFire, false);
            data.m_BornSE.Bind(this, 1.2f);
            return true;
        }
        return false;
    }

    public void FaceTo (Vector3 pos) {
        // Levelling the target height turns the actor only around the vertical axis.
        pos.y = myTr.position.y;
        myTr.LookAt (pos);
    }

    public virtual bool IsDead () {
        return false;
    }
    //技能打断返回
    public virtual void OnSkillBreak () {
        if (curSkill) {
            curSkill.Break (this);
        }
        // Cleared even when there was no skill, so callers can use this to reset the slot.
        curSkill = null;
    }
    //技能完成返回
    public virtual void OnSkillFinish () {
        if (curSkill) {
            // Only the skill's hurt set is cleared here; unlike OnSkillBreak the skill is not told
            // it was interrupted.
            curSkill.ClearHurtSet();
        }
        curSkill = null;
    }

    public virtual void LockFrame (bool bLock) {
        if (bLock) {
            ani.speed = 0;
            // Speed is zeroed before the state is set so the astate setter's frame-lock rule also
            // sees the frozen animator.
            astate = AState.LockFrame;
        } else {
            ani.speed = m_SpeedFactor;
            astate = AState.Idle;
            if (funUnLockFrameAction != null) {
                funUnLockFrameAction ();
            }
        }
    }

    public virtual void OnTrapDamage(TrapDamageParam tdp){
        // Relies on AState ordering: the trap only reacts when the actor's current state ranks at
        // or below the trap's hit state, so higher states resist it.
        if(astate <= tdp.hitState){
            m_AccSpeed = tdp.hitBack;
            switch(tdp.hitState){
            case AState.Hit:
                // Layer -1 plays the named state on whichever layer has it, from normalized time 0
                // so a repeated hit restarts the clip.
                ani.Play("hit", -1, 0);
                break;
            case AState.HitFly:
                ani.Play("hitfly", -1, 0);
                break;
            }
        }
    }

 
    protected void DamageBuffer (DamageParam p) {
        if(IsDead())
            return;
        
        if (p.skill.m_Buffer){
            // A skill rate of 30 gives a 30 percent chance from the 0 to 99 roll; a passing luck
            // check applies the buff regardless of the roll.
            if(UnityEngine.Random.Range(0, 100) < p.skill.m_BuffRate || BaseFun.CheckByLuck(p.killerActor, this)){
                m_Buffer.AddState (p.skill.m_Buffer, p.skill.m_BuffDuration);
            }
        }
    }

    public virtual void OnDamage (DamageParam p) {
        if (p.skill.fsmHurt) {
            // The hurt effect's FSM is told who was wounded and who dealt the blow through its
            // v_wounded and v_killer variables.
            GameObject fxHurt = GameObject.Instantiate (p.skill.fsmHurt) as GameObject;
            PlayMakerFSM pmHurt = fxHurt.GetComponent<PlayMakerFSM> ();
            //设置受伤提示对象
            BaseFun.SetLocalGameObject (pmHurt, "v_wounded", gameObject);
            BaseFun.SetLocalGameObject (pmHurt, "v_killer", p.killer);
        }

        if (p.skill.m_HitBack > 0) {
            // Converts the skill's knock-back distance into a launch speed, passing 9.8 to match
            // the deceleration applied in Process.
            float v = BaseFun.GetInitialVelocityByDistance (p.skill.m_HitBack, 9.8f);
            Vector3 v3Dir = Vector3.forward;
            if (p.skill.m_HBType == HitBackType.攻击者正前方) {
                v3Dir = p.killerActor.myTr.TransformDirection (Vector3.forward);
            } else if (p.skill.m_HBType == HitBackType.目标向量) {
                v3Dir = myTr.position - p.killerActor.myTr.position;
                // The vector is normalized before y is zeroed, so on sloped ground the horizontal
                // push is shorter than the full speed.
                v3Dir.Normalize ();
                v3Dir.y = 0;
            } else if (p.skill.m_HBType == HitBackType.反目标向量) {
                v3Dir = p.killerActor.myTr.position - myTr.position;
                v3Dir.Normalize ();
                v3Dir.y = 0;
            } else if (p.skill.m_HBType == HitBackType.冲击切向) {
                v3Dir = myTr.position - p.killerActor.myTr.position;
                //发出叉积,返回右侧时为正，
                if (Vector3.Cross (p.killerActor.myTr.forward, v3Dir).y >= 0) {
                    v3Dir = p.killerActor.myTr.TransformDirection (Vector3.right);
                } else {
                    v3Dir = p.killerActor.myTr.TransformDirection (Vector3.left);    
                }
            }
            
            // Stored only; Process applies and decays it each frame. Any other HBType value leaves
            // the direction as world forward.
            m_AccSpeed = v3Dir * v;
        }
    }

    public virtual void SetAI (bool bSet, bool ccSet = true) {
        // ccSet false lets the caller toggle AI without touching the controller.
        if (ccSet && cc)
            cc.enabled = bSet;
        SP_WalkAlong wa = GetComponent<SP_WalkAlong>();
        if(!bSet && wa){
            wa.WalkAlongStop();
        }
	}

    //当我使用物品的时候调用
    public virtual void OnUseItem(ItemData item){
        if (funOnUseItem != null) {
            // The callback's return value is discarded.
            funOnUseItem (item);
        }
    }

    //通过动画事件修改动作状态
    private void SetAStateByAnimationEvent (AState state) {
        // Called from animation events so clips can set states; it still goes through the
        // frame-lock rule.
        astate = state;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit) 
    {   
        //获取相应的物理碰撞
        Rigidbody rigidbody = hit.collider.GetComponent<Rigidbody>();
        //碰撞物体为空或不受物理运动控制的情况下
        if (rigidbody == null||rigidbody.isKinematic)
        {
            return;
        }
        //拉动物理碰撞的方向向下
        if(hit.moveDirection.y < -0.3)
        {
            // A push whose move direction points mostly downward (y below -0.3) leaves the body
            // alone.
            return;
        }
        //给与碰撞物体一个方向的速度
        Vector3 pushdir = new Vector3 (hit.moveDirection.x,0,hit.moveDirection.z);
        // The body gets the horizontal part of the move direction times 5, replacing its current
        // velocity.
        rigidbody.velocity = pushdir * 5;
    }

    //fsm 动画
    void ClearSkillHurtSet () {
        if (curSkill) {
            curSkill.ClearHurtSet ();
        }
    }

    /// <summary>
    /// Pushes other actors out of this one's footprint. Skipped: self, objects without an Actor,
    /// actors not yet initialised, either side on the no-crowd layer, and targets in states past
    /// Roll unless this actor is the controlled player.
    /// </summary>
    void Crowded(GameObject[] objs){
        foreach(GameObject ago in objs){
            if(ago == gameObject)
                continue;
            
            Actor act = ago.GetComponent<Actor>();
            if(null == act)
                continue;
            
            if(null == act.myTr || null == myTr)
                continue;
            
            if(act.gameObject.layer == LayerDef.iNO_CROWED || myTr.gameObject.layer == LayerDef.iNO_CROWED)
                continue;
            
            if(act.astate > AState.Roll && this != ResMgr.curCtrlPlayer)
                continue;
            //自己重量小的情况下 被碰撞
            if(act.data.CrowdWeight > data.CrowdWeight)
                continue;
            
            Vector3 diff = act.myTr.position - myTr.position;
            diff.y = 0;
            
            // Example: radii 0.5 and 0.5 give 1.1; a horizontal gap of 1.0 is inside it, so the
            // other actor moves away at 6 units per second.
            float cr = (ccRadius + act.ccRadius+0.1f);
            
            if(diff.sqrMagnitude < (cr * cr) && act.cc.enabled){
                //移动的距离偏移出去
                act.cc.Move(diff.normalized*6f*Time.deltaTime);
            }
        }
    }

    protected virtual void Process () {
        if (cc && cc.enabled) {
            //减速度，周期性减少
            float xs = Mathf.Abs (m_AccSpeed.x) - 9.8f * Time.deltaTime;
            //取最大值，（和0比较取大的差值）x值大于0 为 1  否则为-1
            m_AccSpeed.x = Mathf.Max (xs, 0) * (m_AccSpeed.x > 0 ? 1 : -1);

            float zs = Mathf.Abs (m_AccSpeed.z) - 9.8f * Time.deltaTime;
            m_AccSpeed.z = Mathf.Max (zs, 0) * (m_AccSpeed.z > 0 ? 1 : -1);

            float ys = Mathf.Abs (m_AccSpeed.y) - 9.8f * Time.deltaTime;
            m_AccSpeed.y = Mathf.Max (ys, 0) * (m_AccSpeed.y > 0 ? 1 : -1);

            // Knock-back movement runs even while frame-locked, as long as the controller is
            // enabled.
            cc.Move (m_AccSpeed * Time.deltaTime);



            //和环境一起移动
            if(data && data.CrowdWeight > 0 && (astate == AState.Walk  || astate == AState.Run || astate == AState.Roll)){
                // Searches every tagged Player, Monster and NPC each frame, only while walking,
                // running or rolling with a positive crowd weight.
                Crowded(GameObject.FindGameObjectsWithTag(TagDef.Player));
                Crowded(GameObject.FindGameObjectsWithTag(TagDef.Monster));
                Crowded(GameObject.FindGameObjectsWithTag(TagDef.NPC));
            }
        }
    }

    private void Update () {
        // Nothing runs before Init or once the subclass reports death.
        if(_bInit && !IsDead()){
            Process ();
        }
    }
}
