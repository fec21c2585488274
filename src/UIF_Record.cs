/*
 * Runs the save or load window. Rows come from Record.LoadView, one Node per slot, and show the
 * index, screenshot, difficulty, save details and money, plus a Load or Save button for the mode.
 * Rows report back with SendMessageUpwards: OnLoadFinish closes the window, and OnSaveFinish
 * refreshes the list in place. While open, the window sits on ResMgr.escStack and
 * ResMgr.mainIsOpen is true. Both closing paths pop the stack and clear the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIF_Record : MonoBehaviour
{
    System.Action _closeFun;
    bool _bLoad;
    ListView _lsView;

    /// <summary>
    /// One save slot row. index is the slot number given to Record.Save and Record.Load, and bLoad
    /// selects which button shows.
    /// </summary>
    class Node : ListView.INode
    {
        public int index;
        public Record.VNode data;
        public Transform panel;
        public bool bLoad;

        public Node(int index, Record.VNode data, bool bLoad)
        {
            this.index = index;
            this.data = data;
            this.bLoad = bLoad;
        }

        public void Init(Transform tr)
        {
            panel = tr;
            // Slot 7 is titled "007".
            panel.Find("Title").GetComponent<Text>().text = string.Format("{0:D3}", index);

            // A slot counts as filled only when its data is non-null and valid. Empty slots show 空
            // and hide the money display and its icon.
            bool bValidData = data != null && data.valid;
            if (bValidData)
            {
                // LoadImage decodes the stored bytes and resizes the texture to the image's own
                // size. The 256×144 sprite rect expects saved shots of that size.
                Texture2D t2d = new Texture2D(256, 144, TextureFormat.RGB24, false);
                t2d.LoadImage(data.imageData);
                Rect r = new Rect(0, 0, 256, 144);
                // The sprite pivot Vector2.zero is the bottom-left corner.
                panel.Find("Image").GetComponent<Image>().sprite = Sprite.Create(t2d, r, Vector2.zero);
                panel.Find("Title/Difficulty").GetComponent<Text>().text = BaseFun.DifficultyRichString(data.m_dc);
            }
            else
            {
                panel.Find("Title/Difficulty").GetComponent<Text>().text = string.Empty;
            }

            string desc = bValidData ?
                string.Format("{0}<color=yellow>【{1}】</color>\n{2}\n{3}\n{4}"
                , BaseFun.RecordTime(data.m_SaveTime)
                , data.m_SceneName
                , BaseFun.FormatRoleInfo(data.m_Actor1, data.m_Actor1Level)
                , BaseFun.FormatRoleInfo(data.m_Actor2, data.m_Actor2Level)
                , BaseFun.FormatRoleInfo(data.m_Actor3, data.m_Actor3Level)) : "空";
            panel.Find("Info").GetComponent<Text>().text = desc;

            panel.Find("Money").GetComponentInChildren<Text>().text = string.Format("{0}", bValidData ? data.m_Money : 0);
            panel.Find("Money").gameObject.SetActive(bValidData);
            panel.Find("MoJiImage").gameObject.SetActive(bValidData);

            GameObject go = panel.Find("LoadButton").gameObject;
            // A button changes only if it is active in the template. Load shows only in load mode
            // on a filled slot, and Save only in save mode.
            if (go.activeSelf)
            {
                go.SetActive(bLoad && bValidData);
            }
            // The listener is added whether or not the button is visible.
            go.GetComponent<Button>().onClick.AddListener(OnLoadButton);

            go = panel.Find("SaveButton").gameObject;
            go.GetComponent<Button>().onClick.AddListener(OnSaveButton);
            if (go.activeSelf)
            {
                go.SetActive(!bLoad);
            }
        }

        void OnLoadButton()
        {
            // The load runs under the curtain. Afterwards the window is told to close through
            // OnLoadFinish.
            ResMgr.UI_Cartain.TakeOn(() =>
            {
                Record.Load(index, data);
                panel.SendMessageUpwards("OnLoadFinish");
            });
        }

        void OnSaveButton()
        {
            // Overwriting a filled slot asks first with a 覆盖/取消 menu. 取消, or Esc as the last
            // entry, does nothing. An empty slot is saved at once.
            if (data != null && data.valid)
            {
                ResMgr.MenuBox(
                    new string[] { "覆盖", "取消" },
                    new System.Action[] {
                        VerifyCover, 
                        () => {
                            return;
                        }
                    }, false);
            }
            else
            {
                Record.Save(index);
                panel.SendMessageUpwards("OnSaveFinish");
            }
        }

        void VerifyCover()
        {
            Record.Save(index);
            panel.SendMessageUpwards("OnSaveFinish");
        }
    }

    public void Load(float fadeDur = 0, System.Action closeFun = null)
    {
        // fadeDur only works as a switch: any positive value lifts the curtain, and its size is
        // not used.
        if (fadeDur > 0)
        {
            ResMgr.UI_Cartain.TakeOff();
        }
        _closeFun = closeFun;
        Init(true);
    }

    public void Save()
    {
        Init(false);
    }

    void Init(bool bLoad)
    {
        ResMgr.escStack.Push(this.gameObject);
        // UIF_Role opens the main status on Esc only while this flag is false and the Esc stack is
        // empty.
        ResMgr.mainIsOpen = true;
        _bLoad = bLoad;
        transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(OnCloseButton);

        transform.Find("Title").GetComponentInChildren<Text>().text = bLoad ? "读取进度" : "保存进度";
        _lsView = transform.Find("ScrollRect").gameObject.AddComponent<ListView>();
        _lsView.Init(true, GetData, "RecordTemplate", "RecordAuto");
    }

    List<ListView.INode> GetData()
    {
        List<ListView.INode> ls = new List<ListView.INode>();
        // With no view file yet (a new install) the slots are listed empty, so the first save can be made.
        Record.View v = Record.LoadView() ?? new Record.View();
        if (v != null)
        {
            // Slot i becomes row i, so list position and save index agree.
            for (int i = 0; i < v.m_Nodes.Length; i++)
            {
                ls.Add(new Node(i, v.m_Nodes[i], _bLoad));
            }
        }
        return ls;
    }

    void OnLoadFinish()
    {
        ResMgr.escStack.Pop();
        ResMgr.mainIsOpen = false;
        Destroy(this.gameObject);
    }

    void OnSaveFinish()
    {
        // 只刷新列表而不重开窗口
        _lsView.Refrash();
    }

    void OnCloseButton()
    {
        ResMgr.escStack.Pop();
        ResMgr.mainIsOpen = false;
        // closeFun runs only on the close button or Esc, not after a load.
        if (_closeFun != null) _closeFun();
        Destroy(this.gameObject);
    }

    void OnEscKey()
    {
        OnCloseButton();
    }
}
