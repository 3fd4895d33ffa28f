/*
 * Shows what a character carries. CarryItemType turns the child ItemBox on with the item's mesh,
 * or off for None. It then records the type and sets the animator's carry layer weight.
 * isCarryingItem is derived from the recorded type, so it is true for every type except None.
 */
using System.Collections;
using UnityEngine;

public class CarryItem : MonoBehaviour
{
    public bool hasAnimatorWeight;

    //the script in which Animator is in
    public Animator animator;

    public ItemBox itemBox;
    public bool isCarryingItem { get { return itemTypeCarried != ItemType.None; } }

    private void Awake()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        if (itemBox == null)
        {
            itemBox = GetComponentInChildren<ItemBox>(true);
        }
    }


    /// <summary>
    /// Sets layer 2 straight to 0 or 1 with no interpolation, and only when hasAnimatorWeight is
    /// set. It then ends after one frame.
    /// </summary>
    IEnumerator lerpCarryWeight(int targetCarryWeight)
    {
        if (hasAnimatorWeight)
        {
            animator.SetLayerWeight(2, targetCarryWeight);
        }
        yield return 0;
    }

    public void UpdateAnimatorCarryWeight()
    {
        StartCoroutine(lerpCarryWeight(isCarryingItem ? 1 : 0));
    }

    public ItemType itemTypeCarried = ItemType.None;

    public void CarryItemType(ItemType itemType)
    {
        if (itemType == ItemType.None)
        {
            itemBox.gameObject.SetActive(false);
        }
        else
        {
            itemBox.gameObject.SetActive(true);

            itemBox.UpdateMesh(itemType);
        }
        // Recorded before the weight update, because UpdateAnimatorCarryWeight reads
        // isCarryingItem.
        itemTypeCarried = itemType;

        UpdateAnimatorCarryWeight();
    }
}
