// Stand-in for Cinemachine's virtual camera and its pipeline components: plain fields, nothing moves a camera
// (see README).
using System;
using UnityEngine;

namespace Cinemachine
{
    public partial class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_LookAt;
        public Transform m_Follow;

        public Transform LookAt
        {
            get { return m_LookAt; }
            set { m_LookAt = value; }
        }

        public Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        /// <summary>
        /// The pipeline component of that kind under this camera, or null if it has none.
        /// </summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>(true);
        }
    }

    public abstract partial class CinemachineComponentBase : MonoBehaviour
    {
    }

    [Serializable]
    public partial struct AxisState
    {
        public float m_MaxSpeed;
    }

    public partial class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset = Vector3.back * 10f;
    }

    public partial class CinemachineOrbitalTransposer : CinemachineTransposer
    {
        [Serializable]
        public partial struct Heading
        {
            public float m_Bias;
        }

        public Heading m_Heading;
    }

    public partial class CinemachinePOV : CinemachineComponentBase
    {
        public AxisState m_VerticalAxis;
        public AxisState m_HorizontalAxis;
    }

    public partial class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public float m_PathPosition;
    }
}
