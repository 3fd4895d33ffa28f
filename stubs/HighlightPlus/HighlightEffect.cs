// Stand-in for the Highlight Plus plug-in's HighlightEffect: a plain component, nothing is drawn (see README).
using UnityEngine;

namespace HighlightPlus
{
    public partial class HighlightEffect : MonoBehaviour
    {
    }
}
