/*
 * A debug MonoBehaviour with an on-screen test button and several coroutines that animate assigned
 * objects. OnGUI draws a button at the top right of the main camera and, when it is clicked,
 * passes six labels and six matching callbacks that write to the log to ResMgr.MenuBox. Two
 * coroutines turn rotateTest's first child toward its second over five seconds. One does this by
 * Euler steps and the other by quaternion interpolation; both then snap to the exact target. Two
 * more coroutines move move sideways and shake up and down in endless back-and-forth cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public GameObject move;
    public GameObject shake;
    public Transform popo;
    public LayerMask layer = new LayerMask();
    public Animator ani;
    public Transform rotateTest;

    void Awake()
    {
    }

    void OnGUI()
    {
        // Without a main camera there is no pixelWidth to place the button against.
        if (Camera.main == null)
            return;

        // The rect is 300 by 60 pixels and anchored at the right edge; on a 1920-pixel-wide camera
        // it starts at x 1620. GUI.Button returns true only in the frame of the click.
        if(GUI.Button(new Rect(Camera.main.pixelWidth-300, 0, 300, 60), "Test"))
        {
            // The label and callback arrays match by index, and each callback only logs its own
            // label.
            ResMgr.MenuBox(new string[] { "李朔", "游光", "慕风", "慕风", "慕风", "慕风" },
                                 new Action[]
                                 {
                                     (() =>
                                     {
                                         Debug.Log("李朔");
                                     }
                                     ),
                                     (() =>
                                     {
                                         Debug.Log("游光");
                                     }
                                     ),
                                     (() =>
                                     {
                                         Debug.Log("慕风");
                                     }
                                     ),
                                     (() =>
                                     {
                                         Debug.Log("慕风");
                                     }
                                     ),
                                     (() =>
                                     {
                                         Debug.Log("慕风");
                                     }
                                     ),
                                     (() =>
                                     {
                                         Debug.Log("慕风");
                                     }
                                     )
                                 }, false);
        }
    }

    IEnumerator TestRotateByAngle()
    {
        Transform a = rotateTest.GetChild(0);
        Transform b = rotateTest.GetChild(1);
        // The difference on each axis is taken from the raw Euler angles of both children at
        // start.
        float x = b.rotation.eulerAngles.x - a.rotation.eulerAngles.x;
        float y = b.rotation.eulerAngles.y - a.rotation.eulerAngles.y;
        float z = b.rotation.eulerAngles.z - a.rotation.eulerAngles.z;
        float timer = 0;

        while (timer < 5)
        {
            // Each frame rotates by the share x*deltaTime/5 of the difference, so the whole
            // difference is covered over about five seconds of accumulated frames.
            a.transform.Rotate( x * Time.deltaTime / 5, y * Time.deltaTime / 5, z * Time.deltaTime / 5);
            timer += Time.deltaTime;
            yield return null;
        }

        // Snapping to b's rotation removes the error left by the frame-sized steps.
        a.transform.rotation = b.transform.rotation;
    }

    IEnumerator TestRotateByQuat()
    {
        Transform a = rotateTest.GetChild(0);
        Transform b = rotateTest.GetChild(1);
        Quaternion qa = a.transform.rotation;
        Quaternion qb = b.transform.rotation;
        float timer = 0;
        while (timer < 5)
        {
            // timer/5 grows from 0 toward 1; Quaternion.Lerp clamps t, so an overshoot in the last
            // frame stays on qb.
            a.transform.rotation = Quaternion.Lerp(qa, qb, timer / 5);
            timer += Time.deltaTime;
            yield return null;
        }

        // Sets the exact end rotation, since the loop exits before t reaches 1.
        a.transform.rotation = b.transform.rotation;
    }

    IEnumerator ApplyMove()
    {
        bool bTurn = true;
        int count = 0;
        // The loop never ends on its own; it stops only when the coroutine is stopped or its
        // GameObject is deactivated or destroyed.
        while (true)
        {
            if (bTurn)
                this.move.transform.Translate(Vector3.right * Time.deltaTime);
            else
                this.move.transform.Translate(Vector3.left * Time.deltaTime);
            ++count;
            // The direction flips after 201 frames, not after a fixed time. At 60 fps each leg
            // lasts about 3.35 seconds and covers about 3.35 units.
            if (count > 200)
            {
                count = 0;
                bTurn = !bTurn;
            }
            yield return null;
        }
    }
    IEnumerator ApplyShake()
    {
        bool bTurn = true;
        int count = 0;
        while (true)
        {
            if (bTurn)
                this.shake.transform.Translate(Vector3.up * Time.deltaTime);
            else
                this.shake.transform.Translate(Vector3.down * Time.deltaTime);
            // This uses the same 201-frame cycle as ApplyMove, but along the vertical axis.
            ++count;
            if (count > 200)
            {
                count = 0;
                bTurn = !bTurn;
            }
            yield return null;
        }
    }
}
