using UnityEngine;

/// <summary>
/// An event id configured on a scene object; ModifyEvent records it in the global events, or in the
/// map events when m_Memory is set.
/// </summary>
public class SP_Event : MonoBehaviour
{
    public int m_Event;
    public bool m_Memory;

    public void ModifyEvent()
    {
        (m_Memory ? ResMgr.mevent : ResMgr.gevent).Add(m_Event);
    }
}
