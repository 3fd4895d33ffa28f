// Stand-in for Sunfall Games' global illumination plug-in: a plain component, no lighting is computed
// (see README).
using UnityEngine;

namespace SunfallGames.GlobalIllumination
{
    public partial class SunfallGlobalIllumination : MonoBehaviour
    {
    }
}
