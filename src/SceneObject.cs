using UnityEngine;

public class SceneObject : MonoBehaviour
{
    public
        bool m_AI;

    public
        bool m_Hide;

    PlayMakerFSM _aifsm;

    protected
        virtual void Awake ()
    {
        // The AI FSM is optional.
        _aifsm = GetComponent<PlayMakerFSM> ();
        if (_aifsm)
            _aifsm.enabled = m_AI;

        gameObject.SetActive(!m_Hide);
    }

    // While the controlled hero is within this object's trigger, Space (or K with no target near)
    // interacts with it.
    void OnTriggerEnter(Collider other)
    {
        if (ResMgr.curCtrlPlayer && other.gameObject == ResMgr.curCtrlPlayer.gameObject && !ResMgr.jiaohu.Contains(gameObject))
            ResMgr.jiaohu.Add(gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (ResMgr.curCtrlPlayer && other.gameObject == ResMgr.curCtrlPlayer.gameObject)
            ResMgr.jiaohu.Remove(gameObject);
    }

    void OnDestroy()
    {
        ResMgr.jiaohu.Remove(gameObject);
    }

    public
        bool ai
    {
        set 
        {
            m_AI = value;
            if (_aifsm)
                _aifsm.enabled = m_AI;
        }
    }

    public
        bool hide
    {
        set
        {
            m_Hide = value;
            gameObject.SetActive(!m_Hide);
        }
    }
}
