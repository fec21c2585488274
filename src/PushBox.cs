/*
 * Each frame, slides this object along the controlled player's forward while the player stands
 * close and faces it, renewing the player's push pose.
 */
using UnityEngine;

public class PushBox : MonoBehaviour
{
    Transform _t;
    float ccRadius;

    void Start ()
    {
        _t = transform;

        CharacterController tcc = GetComponent<CharacterController> ();
        Collider tc = GetComponent<Collider> ();
        if (tcc)
            ccRadius = tcc.radius * Mathf.Max (_t.localScale.x, _t.localScale.z);
        else if (tc)
            ccRadius = tc.bounds.extents.magnitude;
        else
            ccRadius = 0;
    }

    void Update ()
    {
        Player player = ResMgr.curCtrlPlayer;
        if (null != player)
        {
            Vector3 dir = _t.position - player.myTr.position;
            dir.y = 0;
            float range = ccRadius + player.radius + .3f;
            float sqrDist = dir.sqrMagnitude;
            dir.Normalize ();
            
            // Close means within both radii plus 0.3, compared squared; a dot above 0.9 means
            // within about 26 degrees of facing. PushPos(0.12) each frame ends the pose about 0.12
            // s after contact stops.
            if (sqrDist < range * range && Vector3.Dot (dir, player.myTr.forward) > .9f)
            {
                _t.Translate (player.myTr.forward * 2f * Time.deltaTime, Space.World);
                player.PushPos (.12f);
            }
        }
    }
}
