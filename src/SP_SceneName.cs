using UnityEngine;

/// <summary>
/// Display name of the place it stands in: a teleport destination, and the scene name a save shows.
/// </summary>
public class SP_SceneName : MonoBehaviour
{
    public string m_Location;

    void Start()
    {
        ResMgr.scnName = m_Location;
    }
}
