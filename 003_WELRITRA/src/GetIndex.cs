/*
 * Stores and logs this object's position among its parent's children, counting from 0. Reset fills
 * it when the component is added, and the button recomputes it.
 */
using UnityEngine;
using NaughtyAttributes;	

public class GetIndex : MonoBehaviour
{
    public int index;

    //came from rabbitmonster script.
    void Reset()
    {
        GetActiveObjIndex();
    }

    [Button()]
    void GetActiveObjIndex()
    {
        int subindex = 0;

        foreach(Transform child in transform.parent)
        {
            if (child == transform)
            {
                index = subindex;
                print(subindex);
                return;
            }
            subindex++;
        }
    }
}
