using UnityEngine;

namespace ActionSP
{
    /// <summary>
    /// Remembers the parent the object had when added and keeps following that bind point's
    /// position after the object is unparented.
    /// </summary>
    public class SP_BindPos : MonoBehaviour
    {
        Transform _bind;

        void Awake()
        {
            _bind = transform.parent;
        }

        void LateUpdate()
        {
            if (_bind)
                transform.position = _bind.position;
        }
    }
}
