// Stand-in for the Unity UI Extensions package's UILineRenderer: a UI graphic with its colour, nothing is drawn
// (see README).
namespace UnityEngine.UI.Extensions
{
    public partial class UILineRenderer : MaskableGraphic
    {
    }
}
