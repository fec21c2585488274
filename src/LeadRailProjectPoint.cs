/*
 * Caches its transform for the rail detector and draws an editor icon at its position.
 */
using UnityEngine;

public class LeadRailProjectPoint : MonoBehaviour
{
    public Transform myTr { get; set; }

    void Awake()
    {
        myTr = transform;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "ProjectPoint.png", true);
    }
}
