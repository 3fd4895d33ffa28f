using UnityEngine;
using NaughtyAttributes;	

//came from building script. Idea is to unflip negative scales.
public class FlipObjectIfNegativeScale : MonoBehaviour
{
    /// <summary>
    /// Removes negative X or Z scale while keeping the BoxCollider in the same place in the world,
    /// then removes this component.
    /// </summary>
    void Reset()
    {
        FlipObject();
    }

    private void Start()
    {
        FlipObject();
    }

    [Button()]
    void FlipObject()
    {
        //any positive scaled thing can stay in this.
        if(transform.localScale.x > 0 && transform.localScale.z > 0)
        {            
            // DestroyImmediate also runs from Reset in the editor, where a deferred Destroy is not
            // allowed.
            DestroyImmediate(this);
            return;
        }


        //if the center is next to zero and all the scale is negative, then we just want to take the absolute value scale and remove this
        if (Mathf.Abs(GetComponent<BoxCollider>().center.x) < 0.01f && Mathf.Abs(GetComponent<BoxCollider>().center.z) < 0.01f)
        //if it is zero, it means we are ok and can leave
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, Mathf.Abs(transform.localScale.z));
            DestroyImmediate(this);
            return;
        }
                


        float negativeDirection = 1;

        if (transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            Debug.Log(transform.right, gameObject);
            // negativeDirection is still 1 here; the centre check only affects the Z shift.
            transform.position += transform.right * GetComponent<BoxCollider>().size.x * transform.lossyScale.x * negativeDirection;

        }

        if (transform.localScale.z < 0)
        {            
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
            Debug.Log(transform.forward + "*" + transform.lossyScale.z, gameObject);
            
            if(GetComponent<BoxCollider>().center.x < 0)
            {
                negativeDirection = -1;
            }
            transform.position += transform.forward * GetComponent<BoxCollider>().size.z * transform.lossyScale.z * negativeDirection;
            
        }



        DestroyImmediate(this);
    }
}
