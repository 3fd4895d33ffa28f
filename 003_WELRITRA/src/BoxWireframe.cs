/*
 * Keeps an arrow floating above a box outline that scales with a building. Initialize must run
 * before Update or SetActive, because it detaches the first child so the arrow does not inherit
 * the box's scale. The arrow is then placed localScale.y plus childOffsetY above the box.
 */
using UnityEngine;


public class BoxWireframe : MonoBehaviour
{
    public float childOffsetY = 0.2f;

    Transform arrow;

    public void Initialize()
    {
        arrow = transform.GetChild(0);
        arrow.gameObject.SetActive(false);
        arrow.SetParent(transform.parent);
    }

    void Update()
    {
        //Scale to match scale up and scale down of building
        arrow.transform.position = transform.position + new Vector3(0, transform.localScale.y + childOffsetY, 0);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        arrow.gameObject.SetActive(isActive);

        if (isActive)
        {
            arrow.transform.position = transform.position + new Vector3(0, transform.localScale.y + childOffsetY, 0);
        }
    }
}
