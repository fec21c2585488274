using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 药罐子: waits for one group of materials within a time limit. Each material must be joined as
/// many times as the group lists it. When the group is complete, m_Fsm gets PLAYER_TAKEMAT; a
/// material that is not awaited, or the time running out, gets it PLAYER_BLAST (爆炉). Either way
/// the wait ends.
/// </summary>
public class UIF_YaoGuan : MonoBehaviour
{
    [Tooltip("接收结果的炼药状态机")]
    public PlayMakerFSM m_Fsm;

    List<ItemMaterialData> _wait = new List<ItemMaterialData>();

    // Sent by RPG_CreatePanel: the FSM that created the pot receives its results.
    void LinkObject(GameObject go)
    {
        m_Fsm = go.GetComponent<PlayMakerFSM>();
    }

    public void WaitforMats(ItemSpeData.matNode[] mats, float timeout)
    {
        StopAllCoroutines();
        _wait.Clear();
        foreach (var n in mats)
        {
            for (int i = 0; i < n.num; i++)
                _wait.Add(n.item);
        }
        StartCoroutine(Wait(timeout));
    }

    /// <summary>
    /// Ignored while no group is awaited.
    /// </summary>
    public void Join(ItemMaterialData mat)
    {
        if (_wait.Count == 0)
            return;

        if (!_wait.Remove(mat))
            Report(PlayerEvent.FORMULA_BLAST);
        else if (_wait.Count == 0)
            Report(PlayerEvent.FORMULA_MAT);
    }

    IEnumerator Wait(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if (_wait.Count > 0)
            Report(PlayerEvent.FORMULA_BLAST);
    }

    void Report(string fsmEvent)
    {
        _wait.Clear();
        if (m_Fsm)
            m_Fsm.SendEvent(fsmEvent);
    }
}
