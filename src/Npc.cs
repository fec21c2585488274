/*
 * NPC actor: Awake finds the NpcAI FSM, keeps it disabled and runs Init. Start initialises the
 * data's FSM behaviour when data is assigned, then enables AI according to the global NPC switch.
 * Hits on others are ignored.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class Npc : Actor {
    public NpcData m_Data;

    private PlayMakerFSM m_AIFSM;
    private bool m_aiState = true;

    protected override ActorData _data {
        get { return m_Data; }
    }

    public NpcData data {
        get {
            return m_Data;
        }
    }

    public override PlayMakerFSM aiFsm {
        get { return m_AIFSM; }
    }

    void Awake () {
        m_AIFSM = BaseFun.GetFsm (gameObject, "NpcAI");
        m_AIFSM.enabled = false;
        Init ();
    }

    // Use this for initialization
    void Start () {
        if (data) {
            data.Init (m_AIFSM);
        }
        SetAI(m_aiState && ResMgr.npcAI, true);
    }

    public override void SetAI (bool bSet, bool ccSet) {
        base.SetAI (bSet, ccSet);
        if(m_AIFSM){
            m_AIFSM.enabled = bSet;
        } else {
            m_aiState = bSet;
        }
    }

	public override void OnHitSomeOne (GameObject other){
	}

}
