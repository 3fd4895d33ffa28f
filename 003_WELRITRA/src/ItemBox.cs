using System;
using UnityEngine;

/// <summary>
/// A box holding some of one item: carried by settlers and birds, stacked on tables, or dropped by
/// the player for anyone to pick up. With a custom mesh it looks like the item itself.
/// </summary>
public class ItemBox : MonoBehaviour
{
    public ItemType itemType;
    public int quantity = 1;
    /// <summary>
    /// Actor number of the player who dropped it; -100 for a box nobody owns.
    /// </summary>
    public int ownerPlayerActorNumber = -100;
    public Rigidbody rb;
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    public Action onDestroyed;

    Mesh defaultMesh;
    Material defaultMaterial;
    Vector3 defaultLocalPosition;

    void Awake()
    {
        if (rb == null) rb = GetComponent<Rigidbody>();
        if (meshFilter == null) meshFilter = GetComponentInChildren<MeshFilter>(true);
        if (meshRenderer == null) meshRenderer = GetComponentInChildren<MeshRenderer>(true);
        if (meshFilter != null) defaultMesh = meshFilter.sharedMesh;
        if (meshRenderer != null) defaultMaterial = meshRenderer.sharedMaterial;
        defaultLocalPosition = transform.localPosition;
    }

    public void UpdateMesh(ItemType itemType, int ownerPlayerActorNumber = -100, bool canUseCustomMesh = false)
    {
        this.itemType = itemType;
        this.ownerPlayerActorNumber = ownerPlayerActorNumber;

        ItemData data = canUseCustomMesh ? Inventory.instance.getItemData(itemType) : null;
        bool useItemMesh = data != null && data.mesh != null;
        if (meshFilter != null) meshFilter.sharedMesh = useItemMesh ? data.mesh : defaultMesh;
        if (meshRenderer != null) meshRenderer.sharedMaterial = useItemMesh && data.material != null ? data.material : defaultMaterial;
    }

    public void SetQuantity(int quantity)
    {
        this.quantity = quantity;
    }

    public void ResetToDefaultLocalPosition()
    {
        transform.localPosition = defaultLocalPosition;
    }

    void OnDestroy()
    {
        onDestroyed?.Invoke();
    }
}
