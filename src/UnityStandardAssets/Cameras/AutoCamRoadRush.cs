using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// Camera rig that follows m_Target at m_Offset, moved m_distanceOffset along the target's
    /// forward axis (negative pulls it further back).
    /// </summary>
    public class AutoCamRoadRush : MonoBehaviour
    {
        public Transform m_Target;
        public Vector3 m_Offset;
        public float m_distanceOffset;

        void LateUpdate()
        {
            transform.position = m_Target.position + m_Offset + m_Target.forward * m_distanceOffset;
        }
    }
}
