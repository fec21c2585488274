using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row whose Button (on the row or a child) becomes a CheckButton bound to this node, so the
/// owner reads the node back from bindData.
/// </summary>
public class CheckBtnListNode : ListView.INode
{
    public virtual void Init(Transform tr)
    {
        CheckButton.Get(tr.GetComponentInChildren<Button>(), this);
    }
}
