/*
 * Marks a camera rail section and holds the settings that the rail detector applies to the camera
 * rig while the player stands on it. Awake finds the parts by child position and name: a
 * projection point, the path the player walks, the path the camera follows, and optionally a pair
 * of transforms giving the start and end camera rotations. The rail type decides whether progress
 * along the walking path moves the camera or turns it.
 */
using UnityEngine;

/// <summary>
/// 摄像机导轨
/// </summary>
public class LeadRail : MonoBehaviour
{
    /// <summary>
    /// 类型
    /// </summary>
    public enum Type
    {
        摄像机轨迹 = 0,
        摄像机转角 = 1
    }

    #region 公共属性
    [Tooltip("导轨类型")]
    public Type m_Type = Type.摄像机轨迹;
    /// <summary>
    /// 每帧更新移动方向
    /// </summary>
    [Header("公共参数")]
    [Tooltip("每帧更新移动方向")]
    public bool updateMoveDirPerFrame = true;
    /// <summary>
    /// 智能切换：当在其中更新过移动方向后，切换为每帧更新
    /// </summary>
    [Tooltip("智能切换：当在其中更新过移动方向后，切换为每帧更新")]
    public bool smartSwitch = false;
    /// <summary>
    /// 摄像机碰地后是否前推
    /// </summary>
    [Tooltip("摄像机碰地后是否前推")]
    public bool hitGroundPush = true;
    /// <summary>
    /// 摄像机碰地后是否前推
    /// </summary>
    [Tooltip("摄像机碰地后是否前推")]
    public bool smoothFollow = true;
    #endregion

    #region 轨迹属性
    [Header("轨迹参数")]
    [Tooltip("是否应用切向偏移量")]
    public bool applyProjectOffset = false;
    #endregion

    #region Debug属性
    [Header("Debug")]
    [Tooltip("调试线")]
    public bool debugLine = false;
    #endregion

    #region Actor踩点
    /// <summary>
    /// The ground point under the player, written by the detector on each frame its raycast hits
    /// this rail.
    /// </summary>
    public Vector3 stepOnPoint { get; set; }
    #endregion

    #region 导轨位置点
    /// <summary>
    /// 投影点
    /// </summary>
    public LeadRailProjectPoint projectPoint { get; set; }
    /// <summary>
    /// 导轨线
    /// </summary>
    public CameraPathBezier roleLine { get; set; }
    /// <summary>
    /// 摄像机跑动的轨迹
    /// </summary>
    public CameraPathBezier camLine { get; set; }
    /// <summary>
    /// 转镜头轨迹
    /// </summary>
    public Transform rotateA { get; set; }
    /// <summary>
    /// 转镜头轨迹
    /// </summary>
    public Transform rotateB { get; set; }
    #endregion

    #region 导轨初始化
    void Awake()
    {
        // GetChild throws if there are fewer than three children, and a child with the wrong name
        // leaves its property null.
        var s1 = transform.GetChild(0);
        if(s1.name.Equals("ProjectPoint"))
        {
            projectPoint = s1.GetComponent<LeadRailProjectPoint>();
        }
        else
        {
            Debug.LogError("导轨的第一个子节点必须为RoleLine", this);
        }

        var s2 = transform.GetChild(1);
        if (s2.name.Equals("RoleLine"))
        {
            roleLine = s2.GetComponent<CameraPathBezier>();
        }
        else
        {
            Debug.LogError("导轨的第一个子节点必须为RoleLine", this);
        }

        var s3 = transform.GetChild(2);
        if (s3.name.Equals("CamLine"))
        {
            camLine = s3.GetComponent<CameraPathBezier>();
        }
        else
        {
            Debug.LogError("导轨的第二个子节点必须为CamLine", this);
        }

        // The rotation pair is set only when a fourth child named CamRotate exists, and the turn
        // type needs it.
        var s4 = transform.childCount > 3 ? transform.GetChild(3) : null;
        if(s4 && s4.name.Equals("CamRotate"))
        {
            rotateA = s4.GetChild(0);
            rotateB = s4.GetChild(1);
        }
    }
    #endregion

    #region Gizmos绘制
    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "LeadRail.png", true);
    }
    #endregion
}
