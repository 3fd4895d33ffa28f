// Stand-in for Cinemachine's brain, blend definition and impulse source: plain fields, no blending or shake
// (see README).
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public partial struct CinemachineBlendDefinition
    {
        public enum Style
        {
            Cut,
            EaseInOut,
            EaseIn,
            EaseOut,
            HardIn,
            HardOut,
            Linear
        }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style style, float time)
        {
            m_Style = style;
            m_Time = time;
        }

        public float BlendTime
        {
            get { return m_Style == Style.Cut ? 0 : m_Time; }
        }
    }

    public partial class CinemachineBlend
    {
    }

    public partial class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);

        /// <summary>
        /// Nothing blends here, so there is never an active blend.
        /// </summary>
        public CinemachineBlend ActiveBlend
        {
            get { return null; }
        }
    }

    public partial class CinemachineImpulseSource : MonoBehaviour
    {
        public void GenerateImpulse()
        {
        }
    }
}
