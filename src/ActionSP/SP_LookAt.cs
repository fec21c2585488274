using UnityEngine;

namespace ActionSP
{
    /// <summary>
    /// Keeps the object (a camera) turned toward m_Target.
    /// </summary>
    public class SP_LookAt : MonoBehaviour
    {
        public Transform m_Target;

        void LateUpdate()
        {
            if (m_Target)
                transform.LookAt(m_Target);
        }
    }
}
