/*
 * Init writes proName into the first Text found on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 摘药草界面
/// </summary>
public class UIF_YaoCai : UIBase_Scene
{
    public void Init(string proName)
    {
        var text = GetComponentInChildren<Text>();
        text.text = proName;
    }
}
