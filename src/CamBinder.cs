/*
 * Drives a rig transform that holds the camera at a stored offset from a followed target,
 * optionally smoothed, and re-aims it only when a new offset is set. Each LateUpdate places the
 * rig, pushes it in front of terrain that blocks the view, and fades objects between the camera
 * and the target through HitFade. Yaw changes rotate the offset around the target, either at once
 * or over time in a coroutine, and SetPos rewrites the offset from a world position. Nothing moves
 * until both LookTarget and BindCam have been called; ReleaseCam parks the camera on a spare
 * transform.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 把摄像机绑定到当前控制角色，管理摄像机的镜头效果
/// </summary>
public class CamBinder : Singleton<CamBinder>
{
    /// <summary>
    /// This is the cached own transform. The camera is parented to it at zero local offset, so it
    /// carries the camera's pose.
    /// </summary>
    Transform _tr;
    /// <summary>
    /// 视角对象
    /// </summary>
    Transform _lookobj;
    /// <summary>
    /// 瞄准Actor
    /// </summary>
    Actor _lookActor;
    /// <summary>
    /// 绑定的摄像机Tr
    /// </summary>
    Transform _cam;
    /// <summary>
    /// This holds the running RotAround coroutine, kept so that a new RotateY can stop it first.
    /// </summary>
    Coroutine _ra;

    /// <summary>
    /// SmoothDamp velocity state for each axis, carried between frames.
    /// </summary>
    float _smoothX, _smoothY, _smoothZ;
    /// <summary>
    /// 替代Tr
    /// </summary>
    Transform _replace;

    public Quaternion rotation { get { return _tr.rotation; } }

    /// <summary>
    /// LeadRailDetector restores these same flag values when the player leaves a rail.
    /// </summary>
    void Awake()
    {
        _tr = transform;

        updateMoveDirPerFrame = false;
        smartSwitch = false;
        smoothFollow = false;
        hitGroundPush = true;
    }

    void LateUpdate()
    {
        if (_cam == null)
            return;

        if (_lookobj == null)
            return;

        // The position is the target plus the offset: a target at (0,0,0) with _dir (0,3,-6) puts
        // the rig at (0,3,-6).
        var pos = _lookobj.position + _dir;

        if(smoothFollow)
        {
            // Height settles over 0.2 s, twice the smoothing time of the horizontal axes.
            pos.y = Mathf.SmoothDamp(_tr.position.y, pos.y, ref _smoothY, 0.2f);
            pos.x = Mathf.SmoothDamp(_tr.position.x, pos.x, ref _smoothX, 0.1f);
            pos.z = Mathf.SmoothDamp(_tr.position.z, pos.z, ref _smoothZ, 0.1f);
        }

        _tr.position = pos;

        // The aim is refreshed only after SetDir. Otherwise the rotation is left to SetPos and the
        // yaw rotation methods.
        if(_dirModified)
        {
            _tr.LookAt(_lookActor ? _lookActor.bpFocal : _lookobj);
            _dirModified = false;
        }

        // These run after placement so that the push and the fade test this frame's pose.
        HitPush();
        HitAlpha();
    }

    void HitPush()
    {
        if (!hitGroundPush)
            return;

        // Skipped unless ResMgr.manulCtrl is set.
        if (!ResMgr.manulCtrl)
            return;

        RaycastHit hit;
        // The line runs from 1.5 units above the target to the camera, against terrain. A hit
        // moves the rig 0.5 above the hit point and turns smoothing off, which stays off until
        // something sets it again.
        if (Physics.Linecast(_lookobj.position + Vector3.up * 1.5f, _cam.transform.position, out hit, LayerDef.mTERRAIN))
        {
            _tr.position = hit.point + Vector3.up * 0.5f;
            smoothFollow = false;
        }
    }

    void HitAlpha()
    {
        var _newObjects = GetHitObjects();

        var alphaObjects = new HashSet<GameObject>();
        var keepObjects = new HashSet<GameObject>();

        // Objects hit this frame are split into newly hit ones and ones that are already faded.
        foreach (var i in _newObjects)
        {
            if (!_alphaObjects.Contains(i))
            {
                alphaObjects.Add(i);
            }
            else
            {
                keepObjects.Add(i);
            }
        }

        // Faded objects that are no longer hit are restored first, then the new ones are faded;
        // kept objects keep their current fade.
        RestoreAlphaObjects(keepObjects);

        SetNewAlphaObjects(alphaObjects);
    }

    HashSet<GameObject> GetHitObjects()
    {
        var _newObjects = new HashSet<GameObject>();

        if(_lookActor)
        {
            RayGetHitOjects(_cam.transform.position, _lookActor.bpFocal.position, _newObjects);
        }
        else
        {
            RayGetHitOjects(_cam.transform.position, _lookobj.position, _newObjects);
        }

        return _newObjects;
    }

    void RayGetHitOjects(Vector3 s, Vector3 e, HashSet<GameObject> hitObjs)
    {
        var root = s - e;
        // The ray is cast from the target toward the camera, limited to their distance, on the
        // LayerDef.mTransFX mask.
        var r = new Ray(e, root);
        var hits = Physics.RaycastAll(r, root.magnitude, LayerDef.mTransFX);
        foreach (var c in hits)
            hitObjs.Add(c.transform.gameObject);
    }

    void RestoreAlphaObjects(HashSet<GameObject> keeps)
    {
        var need = _alphaObjects.Where(x => !keeps.Contains(x)).ToList();
        foreach (var i in need)
        {
            // A destroyed object compares equal to null in Unity, so it is only dropped from the
            // set.
            if(null != i)
            {
                i.GetComponent<HitFade>().Restore();
            }

            _alphaObjects.Remove(i);
        }
    }

    void SetNewAlphaObjects(HashSet<GameObject> newSets)
    {
        foreach (var i in newSets)
        {
            _alphaObjects.Add(i);
            var fade = i.GetComponent<HitFade>();
            if (fade)
            {
                // Fade strength depends on how many objects became newly hit this frame: with 2
                // new objects, alpha becomes 1/3.
                fade.OnHit(newSets.Count + 1);
            }
            else
            {
                // On first hit the component is added, and its Awake caches the renderer materials
                // before OnHit runs.
                fade = i.AddComponent<HitFade>();
                fade.OnHit(newSets.Count + 1);
            }
        }
    }

    /// <summary>
    /// This turns the offset about the target's vertical axis by a per-frame share of the yaw
    /// difference, so the turn lasts about dur seconds: delta 90 at dur 0.5 turns 180 degrees per
    /// second. surp tracks the angle that remains, and the last step turns by the exact remaining
    /// difference. For each step the rig is moved to its unsmoothed spot and then put back, so only
    /// _dir and the rig's rotation change; LateUpdate applies the position.
    /// </summary>
    IEnumerator RotAround(float a, float dur)
    {
        // Turns the short way: a yaw across 0/360 is reached through it, not by nearly a full turn.
        var delta = Mathf.DeltaAngle(_tr.localRotation.eulerAngles.y, a);
        var surp = Mathf.Abs(delta);
        while(true)
        {
            var dt = delta * Time.deltaTime / dur;

            if (Mathf.Abs(dt) < surp)
            {
                //绕线旋转一点点
                var bak = _tr.position;
                _tr.position = _lookobj.position + _dir;
                _tr.RotateAround(_lookobj.position, Vector3.up, dt);
                _dir = _tr.position - _lookobj.position;
                _tr.position = bak;

                surp -= Mathf.Abs(dt);
                yield return 0;
            }
            else
            {
                //绕线旋转剩余距离(矫正)
                var bak = _tr.position;
                _tr.position = _lookobj.position + _dir;
                _tr.RotateAround(_lookobj.position, Vector3.up, a - _tr.localRotation.eulerAngles.y);
                _dir = _tr.position - _lookobj.position;
                _tr.position = bak;
                break;
            }
        }
    }

    #region Gizmos
    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(_tr.position, 0.25f);
    }
    #endregion

    #region 批量对象指针
    HashSet<GameObject> _alphaObjects = new HashSet<GameObject>();

    public UnityEngine.Vector3 dir { get { return _dir; } }
    public UnityEngine.Vector3 camPos { get { return _lookobj.position + _dir; } }

    /// <summary>
    /// 每帧更新移动方向
    /// </summary>
    public bool updateMoveDirPerFrame { get; set; }
    /// <summary>
    /// 智能切换：当在其中更新过移动方向后，切换为每帧更新
    /// </summary>
    public bool smartSwitch { get; set; }
    public bool smoothFollow { get; set; }
    public bool hitGroundPush { get; set; }

    /// <summary>
    /// The spare transform is created on first use and kept afterwards.
    /// </summary>
    Transform replace
    {
        get
        {
            if (!_replace)
            {
                _replace = new GameObject("CamBindReplace").transform;
            }
            return _replace;
        }
    }
    #endregion

    #region 摄像机偏移属性
    /// <summary>
    /// This is the rig's offset from the target and the only input LateUpdate uses to place the
    /// rig.
    /// </summary>
    Vector3 _dir = Vector3.zero;
    bool _dirModified = false;
    #endregion

    #region 摄像机绑定
    public void LookTarget(Transform target)
    {
        _lookobj = target;
        _lookActor = target.GetComponent<Actor>();
    }

    /// <summary>
    /// It records the camera's current offset from the target, copies the camera's pose to the rig,
    /// then parents the camera at zero local offset, so the view does not jump on binding. Without
    /// a target, the earlier offset is kept.
    /// </summary>
    public void BindCam(Transform camTr)
    {
        _cam = camTr;
        _cam.GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;

        if (_lookobj)
        {
            _dir = _cam.position - _lookobj.position;
            _tr.position = _cam.position;
            _tr.LookAt(_lookActor ? _lookActor.bpFocal : _lookobj);
        }

        _cam.SetParent(_tr);
        _cam.transform.localPosition = Vector3.zero;
        _cam.transform.localRotation = Quaternion.identity;
    }

    public void ReleaseCam()
    {
        // The spare transform takes the rig's pose before the camera moves under it, so the parked
        // camera stays where the rig was and stops following.
        replace.position = _tr.position;
        replace.rotation = _tr.rotation;

        if (_cam)
        {
            _cam.SetParent(replace);
            _cam = null;
        }
    }

    /// <summary>
    /// It places the rig at a world position and derives the offset from it, aiming at the target
    /// transform itself rather than at the actor's focal point.
    /// </summary>
    public void SetPos(Vector3 v)
    {
        _tr.position = v;
        if (_lookobj)
        {
            _tr.LookAt(_lookobj);
            _dir = v - _lookobj.position;
        }
    }

    public void SetDir(Vector3 v)
    {
        // This only stores the offset and flags a re-aim for the next LateUpdate.
        _dir = v;
        _dirModified = true;
    }

    /// <summary>
    /// Restarting stops any unfinished turn, so its remaining angle is dropped and the new turn
    /// starts from the current yaw.
    /// </summary>
    public void RotateY(float angle, float dur)
    {
        smoothFollow = false;
        if(_ra != null)
        {
            StopCoroutine(_ra);
        }
        _ra = StartCoroutine(RotAround(angle, dur));
    }

    public void SetRotateY(float angle)
    {
        smoothFollow = false;

        //矫正
        var bak = _tr.position;
        _tr.position = _lookobj.position + _dir;
        // It turns by the difference to the requested yaw in one step, and wrapping pulls values
        // beyond ±360 back only once. Requesting 30 at a current yaw of 300 turns by -270 and ends
        // at yaw 30.
        angle -= _tr.localRotation.eulerAngles.y;
        if(angle < -360)
        {
            angle += 360f;
        }
        if(angle > 360f)
        {
            angle -= 360f;
        }
        _tr.RotateAround(_lookobj.position, Vector3.up, angle);
        _dir = _tr.position - _lookobj.position;
        _tr.position = bak;
    }
    #endregion
}

/// <summary>
/// 渲染类
/// </summary>
public class HitFade : MonoBehaviour
{
    /// <summary>
    /// Each renderer's material as read at Awake. Reading material makes per-renderer instances,
    /// and Restore puts them back. The lookup throws for renderers added to the hierarchy later.
    /// </summary>
    Dictionary<Renderer, Material> _alphaDict;

    void Awake()
    {
        _alphaDict = new Dictionary<Renderer, Material>();

        var renderers = this.GetComponentsInChildren<Renderer>();
        foreach (var i in renderers)
        {
            _alphaDict.Add(i, i.material);
        }
    }

    /// <summary>
    /// Stops fades left from an earlier hit. Each renderer then gets a new material on the alpha
    /// shader with the original texture and colour, and its colour fades to alpha 1/hitNum over 0.6
    /// s.
    /// </summary>
    public void OnHit(int hitNum)
    {
        StopAllCoroutines();
        var renderers = this.GetComponentsInChildren<Renderer>();
        foreach (var i in renderers)
        {
            var mat = _alphaDict[i];
            var clr = mat.color;
            clr.a = 1.0f / hitNum;

            var m = new Material(ResMgr.solidData.alphaShader);
            m.mainTexture = mat.mainTexture;
            m.color = mat.color;
            i.material = m;
            StartCoroutine(FadeOut(i, clr));
        }
    }

    IEnumerator FadeOut(Renderer r, Color c)
    {
        var dur = 0f;
        while(dur < 0.6f)
        {
            // Lerping from the current colour by a growing factor eases the change in, and the
            // final assignment lands exactly on the target.
            r.material.color = Color.Lerp(r.material.color, c, dur / 0.6f);
            dur += Time.deltaTime;
            yield return null;
        }
        r.material.color = c;
    }

    public void Restore()
    {
        StopAllCoroutines();
        var renderers = this.GetComponentsInChildren<Renderer>();
        foreach (var i in renderers)
        {
            // The alpha copy made by OnHit is destroyed, or one would pile up for each hit.
            if (i.sharedMaterial != _alphaDict[i])
                Destroy(i.sharedMaterial);
            i.material = _alphaDict[i];
        }
    }

    IEnumerator FadeIn(Renderer r, Material mat)
    {
        var dur = 0f;
        while (dur < 0.6f)
        {
            r.material.color = Color.Lerp(r.material.color, mat.color, dur / 0.6f);
            dur += Time.deltaTime;
            yield return null;
        }
        r.material = mat;
    }
}
