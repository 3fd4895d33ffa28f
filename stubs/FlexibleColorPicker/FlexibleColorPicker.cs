// Stand-in for the Flexible Color Picker plug-in: the picker keeps its colour; no picker UI is drawn
// (see README).
using UnityEngine;

public partial class FlexibleColorPicker : MonoBehaviour
{
    public Color startingColor = Color.white;
    public Color color = Color.white;
}
