// Stand-in for the DamageNumbersPro plug-in: floating numbers are only drawn, so spawning one does nothing
// (see README).
using UnityEngine;

namespace DamageNumbersPro
{
    /// <summary>
    /// A number drawn on a UI canvas. The game keeps its prefabs as DamageNumber and assigns them to
    /// DamageNumberGUI variables, so here DamageNumber derives from this class.
    /// </summary>
    public partial class DamageNumberGUI : MonoBehaviour
    {
        public void SpawnGUI(RectTransform rectParent, Vector2 anchoredPosition, string newLeftText)
        {
        }
    }

    /// <summary>
    /// A number floating in the world.
    /// </summary>
    public partial class DamageNumber : DamageNumberGUI
    {
        public void Spawn(Vector3 newPosition, string newLeftText)
        {
        }
    }
}
