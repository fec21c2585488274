/*
 * Lists portal destinations from Team.Get.portal and moves the party to the chosen one. Start
 * pushes the panel on the Esc stack and takes control away. ClosePanel undoes both and destroys
 * the panel. Choosing an entry runs under the curtain: control is returned, the panel is popped
 * and unparented, and Node.CutScene loads the scene. After the load it waits a frame, then places
 * the player and camera at named objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class UIF_PortalPanel : MonoBehaviour
{
    /// <summary>
    /// Wraps one Portal.Node as a list row. Init shows the scene name, and CutScene performs the
    /// transfer.
    /// </summary>
    class Node : CheckBtnListNode
    {
        Portal.Node _data;

        public Node(Portal.Node data)
        {
            _data = data;
        }

        public override void Init(Transform tr)
        {
            base.Init(tr);
            tr.Find("Name").GetComponent<Text>().text = _data.sceneName;
        }

        public void CutScene()
        {
            Team.Get.OnSceneCutOut();
            SceneManager.LoadScene(_data.scenePath);
            // Subscribing after LoadScene still catches this load, because a non-async LoadScene
            // finishes on the next frame, not inside the call.
            SceneManager.sceneLoaded += OnLoaded;
        }

        void OnLoaded(Scene s, LoadSceneMode lsm)
        {
            // The handler removes itself, so later scene loads do not move the player again.
            SceneManager.sceneLoaded -= OnLoaded;
            // Node is not a MonoBehaviour, so the wait runs on CoroutineMgr's instance.
            CoroutineMgr.Get.StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            yield return null;  // 等待脚本实例建立
            // rolePos and camPos are GameObject names in the new scene. If a name is missing, Find
            // returns null and .transform throws.
            Transform tp = GameObject.Find(_data.rolePos).transform;
            ResMgr.curCtrlPlayer.myTr.position = tp.position;
            ResMgr.curCtrlPlayer.myTr.rotation = tp.rotation;

            Transform cp = GameObject.Find(_data.camPos).transform;
            CamBinder.Get.ReleaseCam();     // 切换到自由视角, 再回归
            // The player gets both position and rotation, but the camera gets only position.
            ResMgr.curCam.transform.position = cp.position;
            CamBinder.Get.BindCam(ResMgr.curCam.transform);     // 回归会重建视角, 但不必重视此问题
        }
    }

    void Start()
    {
        ResMgr.escStack.Push(this.gameObject);
        Team.Get.OnLeaveCtrl(true, true, 0.6f);
        Transform t = transform;
        t.Find("CloseButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            ClosePanel();
        });

        SelListView lsView = t.Find("ItemRect").gameObject.AddComponent<SelListView>();
        // GetData supplies the rows. Each call builds new Node wrappers from the portal's current
        // list.
        lsView.Init(true, GetData, "ItemTemplate (0)", "Invalid");
    }

    

    List<ListView.INode> GetData()
    {
        List<ListView.INode> ls = new List<ListView.INode>();
        List<Portal.Node> pls = Team.Get.portal.GetData();
        pls.ForEach((x) => { ls.Add(new Node(x)); });
        return ls;
    }

    void OnDragButtonClicked(CheckButton p)
    {
        if (p)
        {
            // bindData carries the Node. A null button or any other bound type is ignored.
            Node n = p.bindData as Node;
            if (n != null)
            {
                ResMgr.UI_Cartain.TakeOn(() =>
                {
                    // Control goes back here, matching OnLeaveCtrl in Start, because this path
                    // leaves without ClosePanel.
                    Team.Get.OnGetCtrl(0.6f);
                    // Off the Esc stack, and unparented so the load removes it with the old scene.
                    ResMgr.escStack.Pop();
                    transform.SetParent(null);
                    n.CutScene();
                });
            }
        }
    }

    void ClosePanel()
    {
        ResMgr.escStack.Pop();
        Team.Get.OnGetCtrl(0.6f);
        Destroy(this.gameObject);
    }

    void OnEscKey()
    {
        ClosePanel();
    }
}
