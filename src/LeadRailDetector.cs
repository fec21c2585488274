/*
 * Each frame while ResMgr.manulCtrl is set, finds the rail under the controlled player and turns
 * the player's place on it into a camera pose. A line from the rail's projection point through the
 * player's foot point is crossed with the walking path to get the fraction of the path travelled.
 * That fraction becomes either a point on the camera path or a blend between two rotations.
 * Entering a rail copies its flags into CamBinder, and leaving one puts back the defaults.
 */
using UnityEngine;

/// <summary>
/// 导轨检测器
/// </summary>
public class LeadRailDetector : Singleton<LeadRailDetector>
{
    /// <summary>
    /// 角色进入的导轨
    /// </summary>
    LeadRail _lrPre;
    /// <summary>
    /// 偏移是用来优化手动控制摄像机的，但是容易出现重影和BUG
    /// </summary>
    Vector3 projectOffset = Vector3.zero;

    #region Update
    void Update()
    {
        if (!ResMgr.curCam.isActiveAndEnabled || !ResMgr.curCtrlPlayer || !ResMgr.manulCtrl)
            return;

        var lr = LeadRailStepOn();

        //离开导轨恢复状态
        if(lr != _lrPre)
        {
            // Leave runs first and resets the rig flags, so entering applies the new rail's flags
            // on top, and moving between two rails never keeps the old rail's flags.
            OnLeaveLeadRail(_lrPre);
            OnEnterLeadRail(lr);
        }

        //踩在导轨上
        //计算操控者所在导轨位置长度占比
        if(lr)
        {
            var posp = CalculateLength(lr);
            if(posp >= 0)
            {
                if (lr.m_Type == LeadRail.Type.摄像机轨迹)
                {
                    //自动移动摄像机
                    var cmp = MapToCamLine(posp, lr);
                    // A zero vector means the fraction was out of range, so it is skipped.
                    if (cmp != Vector3.zero)
                    {
                        if (lr.applyProjectOffset)
                        {
                            cmp += projectOffset;
                        }

                        CamBinder.Get.SetPos(cmp);
                    }
                }
                else
                {
                    //自动转摄像机角度
                    var cmp = MapToCamRotate(posp, lr);
                    if (cmp != Vector3.zero)
                    {
                        // Only the yaw of the blended rotation is used.
                        CamBinder.Get.SetRotateY(cmp.y);
                    }
                }
            }
        }
    }
    #endregion

    #region 摄像机装备
    void OnLeaveLeadRail(LeadRail lr)
    {
        CamBinder.Get.updateMoveDirPerFrame = false;
        CamBinder.Get.smartSwitch = false;
        CamBinder.Get.hitGroundPush = true;
        CamBinder.Get.smoothFollow = false;
    }

    void OnEnterLeadRail(LeadRail lr)
    {
        // lr is stored even when it is null, so the next frame compares against no rail.
        _lrPre = lr;
        if(null != _lrPre)
        {
            CamBinder.Get.updateMoveDirPerFrame = lr.updateMoveDirPerFrame;
            CamBinder.Get.smartSwitch = lr.smartSwitch;
            CamBinder.Get.hitGroundPush = lr.hitGroundPush;
            CamBinder.Get.smoothFollow = lr.smoothFollow;
        }
    }
    #endregion

    #region 射线检测
    /// <summary>
    /// 射线检测
    /// </summary>
    LeadRail LeadRailStepOn()
    {
        RaycastHit rHit;
        // The ray starts 1 unit above the player and reaches 5 units down on the rail layer. The
        // foot point is saved on the rail for the projection.
        if (Physics.Raycast(ResMgr.curCtrlPlayer.myTr.position + Vector3.up, Vector3.down, out rHit, 5, LayerDef.mLEAD_RAIL))
        {
            var lr = rHit.transform.GetComponentInParent<LeadRail>();
            if (lr)
            {
                lr.stepOnPoint = rHit.point;
            }

            return lr;
        }
        return null;
    }
    #endregion

    #region 计算长度
    /// <summary>
    /// Returns the fraction of the walking path's length up to the crossing, or -1 when there is no
    /// crossing. The stored cumulative length at the segment's start point is added to the straight
    /// distance into the segment. For example, 4 stored, 2 more into the segment and 10 in total
    /// give 0.6.
    /// </summary>
    float CalculateLength(LeadRail lr)
    {
        var pointIndex = -1;
        Vector3 intersect = Vector3.zero;
        if (CalculateIntersection(lr, out pointIndex, out intersect))
        {
            //优化：计算偏差
            //摄像机追随角色的偏差
            projectOffset = lr.stepOnPoint - intersect;
            projectOffset.y = 0;

            var d = Vector3.Distance(intersect, lr.roleLine.controlPoints[pointIndex].transform.position);
            var apart = lr.roleLine.storedArcCumulativeLengths[pointIndex] + d;
            var ratio = apart / lr.roleLine.storedArcCumulativeLengths[lr.roleLine.numberOfControlPoints - 1];
            return ratio;
        }

        return -1;
    }
    #endregion

    #region 平面相交
    bool CalculateIntersection(LeadRail lr, out int prePointIndex, out Vector3 intersectionPoint)
    {
        prePointIndex = 0;
        intersectionPoint = Vector3.zero;

        var middle = lr.projectPoint.myTr.position;
        var far = middle + ((lr.stepOnPoint - middle).normalized) * 1000;

        if (lr.debugLine)
        {
            Debug.DrawLine(middle, far, Color.red);
        }

        //中间点和目标点的射线线段
        var centerAndFar = new Base.Line2D(middle.ToGround(), far.ToGround());

        //与轨迹线程的交集
        for (int i = 0; i < lr.roleLine.numberOfControlPoints - 1; i++)
        {
            var pointA = lr.roleLine.controlPoints[i].transform.position;
            var pointB = lr.roleLine.controlPoints[i + 1].transform.position;
            var vLine = new Base.Line2D(pointA.ToGround(), pointB.ToGround());
            // Segments whose line has both ray endpoints on the same side are skipped without an
            // intersection test.
            var aSide = vLine.ClassifyPoint(centerAndFar.EndPointA);
            var bSide = vLine.ClassifyPoint(centerAndFar.EndPointB);
            if (aSide != bSide)
            {
                //射线和线段的交集
                var r = Vector2.zero;
                var lc = centerAndFar.Intersection(vLine, ref r);
                if (lc == Base.LINE_CLASSIFICATION.SEGMENTS_INTERSECT)
                {
                    // The first crossing segment in control-point order is the one used.
                    prePointIndex = i;
                    // The fraction along the segment is measured in the ground plane and applied
                    // to the 3D points, so the crossing keeps the path's height.
                    var f = ((r - vLine.EndPointA).magnitude / vLine.Length());
                    intersectionPoint = pointA + (pointB - pointA) * f;
                    if (lr.debugLine)
                    {
                        Debug.DrawLine(middle, intersectionPoint, Color.green);
                    }
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region 摄像机结果
    /// <summary>
    /// Fractions outside 0 to 1 return the zero vector, which Update treats as no result.
    /// </summary>
    Vector3 MapToCamLine(float f, LeadRail lr)
    {
        if (f < 0 || f > 1)
            return Vector3.zero;

        return lr.camLine.GetPathPosition(f);
    }

    Vector3 MapToCamRotate(float f, LeadRail lr)
    {
        if (f < 0 || f > 1)
            return Vector3.zero;

        // Euler angles are lerped component-wise; the end yaw is first brought within half a turn
        // of the start, so a pair like 350 and 10 sweeps the short way through 0.
        var a = lr.rotateA.rotation.eulerAngles;
        var b = lr.rotateB.rotation.eulerAngles;
        b.y = a.y + Mathf.DeltaAngle(a.y, b.y);
        return Vector3.Lerp(a, b, f);
    }
    #endregion
}
