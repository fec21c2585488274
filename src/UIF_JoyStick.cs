/*
 * Turns pointer drags on the stick, or the directional keys, into a world-space move direction for
 * ResMgr.curCtrlPlayer each frame, and stops the player when input ends. OnPressed rotates the 2D
 * input by the CamBinder rotation. It caches the last input in _inPosBak, so the direction is
 * rebuilt only when the input changes, unless updateMoveDirPerFrame is set. Show fades the panel
 * with a UIF_Fade added to this same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Movement comes from the directional keys in JoyKey or from _inPos, which the pointer handlers
/// set from the pointer's offset to the stick.
/// </summary>
public class UIF_JoyStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
{
    bool m_bShow;

    Transform _joyTr;
    Transform _joyPressedTr;
    UnityEngine.UI.Button _switchRoleBt;

    UIF_Fade _fade;

    Vector2 _myPos = Vector2.zero;
    Vector2 _inPos = Vector2.zero;
    /// <summary>
    /// Holds the last input turned into _mvDir; zeroing it forces the next OnPressed to rebuild the
    /// direction.
    /// </summary>
    Vector2 _inPosBak = Vector2.zero;

    Vector3 _mvDir = Vector3.zero;

    void Awake()
    {
        _switchRoleBt = transform.Find("SwitchButton").GetComponent<UnityEngine.UI.Button>();
        _switchRoleBt.onClick.AddListener(() => { Singleton<Team>.Get.SwitchPlayer(); });

        _joyPressedTr = transform.Find("JoyStickPressed").transform;
        _joyPressedTr.gameObject.SetActive(false);

        _joyTr = transform.Find("JoyStick").transform;
        // The centre is captured once here, and pointer offsets are always measured from it.
        _myPos = new Vector2(_joyTr.position.x, _joyTr.position.y);

        _fade = gameObject.AddComponent<UIF_Fade>();

        m_bShow = false;

        _switchRoleBt.gameObject.SetActive(false);
        _joyPressedTr.gameObject.SetActive(false);
        _joyTr.gameObject.SetActive(false);
    }

    public void Show(bool bShow, float fadeDur)
    {
        m_bShow = bShow;

        if (bShow)
        {
            gameObject.SetActive(true);

            _fade.FadeIn(Const.WhiteHya, fadeDur);

            _switchRoleBt.gameObject.SetActive(ResMgr.gevent.Contains(-12) && Singleton<Team>.Get.MemberCount() > 1);

            _inPos = Vector2.zero;
            _inPosBak = Vector2.zero;
        }
        else
        {
            if (ResMgr.curCtrlPlayer)
                ResMgr.curCtrlPlayer.MoveStop();

            _inPos = Vector2.zero;
            _inPosBak = Vector2.zero;

            // The UIF_Fade sits on this object, so the finished fade-out deactivates the whole
            // stick, and Update stops running.
            _fade.FadeOut(Color.white, fadeDur);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _joyPressedTr.gameObject.SetActive(true);
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The offset of the pointer from the stick's centre is the direction Update moves in.
        _inPos = eventData.position - _myPos;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _joyPressedTr.gameObject.SetActive(false);
        OnReleased();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerUp(eventData);
    }

    public void OnCutScene()
    {
        // Clearing the cached input first makes OnPressed see a change and rebuild _mvDir from the
        // current camera rotation with the same input.
        Vector2 bak = _inPosBak;
        _inPosBak = Vector2.zero;
        OnPressed(bak);
    }

    void OnReleased()
    {
        _inPos = Vector2.zero;
        _inPosBak = Vector2.zero;

        _mvDir = Vector3.zero;

        if (m_bShow && ResMgr.curCtrlPlayer)
            ResMgr.curCtrlPlayer.MoveStop();
    }

    void OnPressed(Vector2 v)
    {
        if (m_bShow)
        {
            if (_inPosBak != v || Singleton<CamBinder>.Get.updateMoveDirPerFrame)
            {
                _inPosBak = v;

                // Normalizing drops the drag distance: an offset of (30, 40) becomes (0.6, 0.8),
                // giving Vector3(0.6, 0, 0.8) before rotation, so screen up maps to world forward.
                v.Normalize();
                _mvDir = Singleton<CamBinder>.Get.rotation * new Vector3(v.x, 0, v.y);

                if (Singleton<CamBinder>.Get.smartSwitch)
                    Singleton<CamBinder>.Get.updateMoveDirPerFrame = true;
            }

            ResMgr.curCtrlPlayer.OnMoving(_mvDir);
        }
    }

    void DetectKey()
    {
        // Keys build the vector on x and y, and passing it to OnPressed as a Vector2 keeps those
        // two, so up becomes forward. Opposite keys cancel to zero and count as released. Left
        // with up gives (-1, 1), which normalizes to about (-0.71, 0.71).
        Vector3 v = Vector3.zero;

        if (Input.GetKey(JoyKey.left))
            v += Vector3.left;
        if (Input.GetKey(JoyKey.right))
            v += Vector3.right;
        if (Input.GetKey(JoyKey.up))
            v += Vector3.up;
        if (Input.GetKey(JoyKey.down))
            v += Vector3.down;
        if (Input.GetKeyDown(JoyKey.swrole))
        {
            Singleton<Team>.Get.SwitchPlayer();
        }

        if (v != Vector3.zero)
            OnPressed(v);
        else
            OnReleased();
    }

    void Update()
    {
        if (_inPos != Vector2.zero)
            OnPressed(_inPos);
        else
            DetectKey();
    }
}
