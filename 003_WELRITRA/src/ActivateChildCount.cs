using UnityEngine;

/// <summary>
/// Shows the first count children and hides the rest.
/// </summary>
public class ActivateChildCount : MonoBehaviour
{
    public void SetChildCount(int count)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < count);
        }
    }
}
