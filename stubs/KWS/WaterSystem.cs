// Stand-in for the KWS water plug-in's WaterSystem: plain settings, no water is drawn or simulated (see README).
using UnityEngine;

namespace KWS
{
    public partial class WaterSystem : MonoBehaviour
    {
        public bool UseUnderwaterEffect;
        public bool UseCausticEffect;
        public float Transparent;
        public Color TurbidityColor;
        public float WindSpeed;
    }
}
