using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Line graph of one stock over time. Keeps the latest points with their time labels; the oldest
/// point drops out once maxPoints is reached.
/// </summary>
public class Window_Graph : MonoBehaviour
{
    public int maxPoints = 24;
    /// <summary>
    /// The enlarged view of the graph, if it has one.
    /// </summary>
    public GameObject expandedView;

    public List<int> values = new List<int>();
    public List<string> labels = new List<string>();

    /// <summary>
    /// Closes the enlarged view; false when it was not open.
    /// </summary>
    public bool CloseIfOpen()
    {
        if (expandedView == null || !expandedView.activeSelf)
        {
            return false;
        }
        expandedView.SetActive(false);
        return true;
    }

    public void AddPoint(int value, string label)
    {
        values.Add(value);
        labels.Add(label);
        if (values.Count > maxPoints)
        {
            values.RemoveAt(0);
            labels.RemoveAt(0);
        }
    }
}
