using UnityEngine;

/// <summary>
/// Base of the full-screen panels. Show puts the panel on the Esc stack and marks the main panel
/// open; Esc (sent by UIF_Role to the top of the stack) or a close button calls OnClose, which takes
/// it off again and destroys it. Control stays with the player, as with UIF_Record: taking it away
/// would fade out UIF_Role, which is where Esc is read.
/// </summary>
public class EscCloseBase : MonoBehaviour
{
    public void Show()
    {
        ResMgr.escStack.Push(gameObject);
        ResMgr.mainIsOpen = true;
    }

    void OnEscKey()
    {
        OnClose();
    }

    protected virtual void OnClose()
    {
        // Only this panel is popped, so a panel that was never shown leaves the stack alone.
        if (ResMgr.escStack.Count > 0 && ResMgr.escStack.Peek() == gameObject)
            ResMgr.escStack.Pop();
        if (ResMgr.escStack.Count == 0)
            ResMgr.mainIsOpen = false;
        Destroy(gameObject);
    }
}
