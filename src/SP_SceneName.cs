using UnityEngine;

/// <summary>
/// Display name of a teleport destination.
/// </summary>
public class SP_SceneName : MonoBehaviour
{
    public string m_Location;
}
