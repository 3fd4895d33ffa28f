// Stand-in for the Radiant GI plug-in: plain components and profile values, no lighting is computed (see README).
using System;
using UnityEngine;

namespace RadiantGI
{
    public partial class RadiantGlobalIllumination : MonoBehaviour
    {
    }

    [Serializable]
    public partial class RadiantProfile
    {
        public float indirectIntensity = 1f;
    }

    public partial class RadiantVolume : MonoBehaviour
    {
        public RadiantProfile profile = new RadiantProfile();
    }
}
