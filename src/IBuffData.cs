using UnityEngine;

public class IBuffData : IData
{
    public enum VType : int {绝对值 = 0, 当前百分比 = 1, 最大百分比 = 2, 固定 = 绝对值, }
    [System.Serializable]public class VNode {public VType type;public float value = 0.0f;}

    [Tooltip("图标")]
    public Sprite Icon;
    [Tooltip("命中音效")]
    public AudioClip hitSoundEffect;
    [Tooltip("特效节点")]
    public BPNode[] effNodes;

    [Header("Buff属性")]
    [Tooltip("特殊状态")]
    public SpeState m_State = SpeState.无;

    public virtual void OnEntry(Actor a)
    {
        // Adds the special state and the matching OnLeave removes it, so a buff with m_State left
        // at 无 still goes through both calls symmetrically.
        a.m_Buffer.AddSState(m_State);
        a.aiFsm.SendEvent("PLAYER_ONHIT");
        a.ads.PlayOneShot(hitSoundEffect);
        foreach (BPNode node in effNodes) BindEffect(a, node.bindPt, node.effPrefab);
    }

    public virtual void OnLeave(Actor a)
    {
        a.m_Buffer.RemoveSState(m_State);
        foreach (BPNode node in effNodes) DestroyEffect(a, node.bindPt, node.effPrefab);
    }

    public virtual void OnPerFrame(Actor a, float dur, ref float refdur){}

    private void BindEffect(Actor a, BindPoint bp, GameObject eff)
    {
        if (eff)
        {
            GameObject obj = GameObject.Instantiate(eff);
            Transform tr = obj.transform; 
            tr.SetParent(a.myTr.GetBP(bp));
            // Each instance is named ID plus prefab name so DestroyEffect can find it again; two
            // effects with the same prefab on the same bind point share a name.
            tr.name = ID.ToString() + eff.name;
            tr.localPosition = Vector3.zero;
        }
    }
    private void DestroyEffect(Actor a, BindPoint bp, GameObject eff)
    {
        // A node with no prefab had nothing bound, as BindEffect skips it.
        if (!eff) return;
        Transform tr = a.myTr.GetBP(bp);
        // Relies on BindEffect having created this child; a missing child fails here.
        Transform child = tr.Find(ID.ToString() + eff.name);
        // Taken off the bind point at once, since Destroy waits for the end of the frame and the
        // next node with the same prefab would find this child again.
        child.SetParent(null);
        GameObject.Destroy(child.gameObject);
    }
}
