// Stand-in for the Transitions Plus plug-in's TransitionAnimator: a plain component, nothing is drawn
// (see README).
using UnityEngine;

namespace TransitionsPlus
{
    public partial class TransitionAnimator : MonoBehaviour
    {
    }
}
