/*
 * Walks the whole hierarchy below this object depth-first, not including the object itself. It
 * collects every transform with a negative local x or z scale that also has a BoxCollider, and
 * clears the list and currentIndex first.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;

public class GetNegativeScaleChildren : MonoBehaviour
{
    public List<Transform> children = new List<Transform>();
    public int currentIndex;

    void Reset()
    {
        GetNegativeScaleChilds();
    }

    private void Start()
    {
    }

    [Button()]
    void GetNegativeScaleChilds()
    {
        currentIndex = 0;
        children = new List<Transform>();
        RecursiveGet(transform);
    }

    void RecursiveGet(Transform transform)
    {
        foreach(Transform child in transform)
        {
            if(child.localScale.x < 0 || child.localScale.z < 0)
            {
                if(child.GetComponent<BoxCollider>() != null)
                {
                    children.Add(child);
                }
            }


            // The search goes on below every child, whether or not that child was added.
            RecursiveGet(child);
        }
    }
}
