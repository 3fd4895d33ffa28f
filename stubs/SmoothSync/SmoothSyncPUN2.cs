// Stand-in for the Smooth Sync plug-in's PUN 2 transform sync: a plain component, offline there is nothing to
// sync (see README).
using UnityEngine;

namespace Smooth
{
    public partial class SmoothSyncPUN2 : MonoBehaviour
    {
    }
}
