using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIF_Skip : MonoBehaviour
{

    PlayMakerFSM _fsm;
    //剧情link回掉
    void LinkObject(GameObject go)
    {
        _fsm = go.GetComponent<PlayMakerFSM>();
    }

    void Start()
    {
        //禁止按Esc键
        ResMgr.escStack.Push(gameObject);
        var tr = transform;
        //绑定Skip按键
        tr.Find("SkipBtn").GetComponent<Button>().onClick.AddListener(OnEscKey);
    }

    // Update is called once per frame
    void Update()
    {
        //始终保持在最上层
        transform.SetAsLastSibling();

        // With the HUD up, UIF_Role already passes Esc to the top of the Esc stack.
        if (Input.GetKeyDown(KeyCode.Escape) && !ResMgr.UIRoot.GetComponentInChildren<UIF_Role>())
        {
            OnEscKey();
        }
    }

    void OnEscKey()
    {
        // Only this panel's own entry is popped, so a second press leaves other screens' entries.
        if (ResMgr.escStack.Count > 0 && ResMgr.escStack.Peek() == gameObject)
            ResMgr.escStack.Pop();
        if (_fsm)
        {
            _fsm.SendEvent("PLAYER_SKIP");
        }
    }
}
