/*
 * Shows the fish inventory in a scroll view that reuses a fixed set of FishButton children.
 * Inventory, upgrade, spell and pearl-bonus events rebuild a sorted snapshot and report its size
 * to the scroll view. Scroll updates only rebind the buttons to the slice starting at the top
 * element. The subscribed flag keeps handlers from being attached or detached twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishInventoryUI : MonoBehaviour
{

    [Header("Refs")]
    public ScrollViewWELRITRA scroll;
    public Transform content;

    [Header("Options")]
    public bool sortByTypeThenTier = true;

    private FishButton[] windowButtons;
    private List<Fish> snapshot = new List<Fish>();
    private bool subscribed;

    private void Awake()
    {
        if (scroll == null) scroll = GetComponentInParent<ScrollViewWELRITRA>();
        if (scroll != null && content == null) content = scroll.content;

        // Passing true also finds buttons that an earlier bind left inactive.
        if (content != null) windowButtons = content.GetComponentsInChildren<FishButton>(true);

        // A page holds one element per child of content, matching the pooled buttons.
        if (scroll != null) scroll.elementsPerPage = content.childCount;
    }

    private void OnEnable()
    {
        Subscribe();
        // Rebuilding before binding means reopened panels show the current inventory.
        RebuildFromInventory();
        BindVisibleSlice();
    }

    private void OnDisable()
    {
        Unsubscribe();
    }
    private void OnDestroy()
    {
        // Returns early through the flag if OnDisable has already unsubscribed.
        Unsubscribe();
    }

    // --- Subscriptions ---
    private void Subscribe()
    {
        if (subscribed) return;
        if (FishInventory.instance != null)
        {
            FishInventory.instance.onInventoryChanged += OnInventoryChanged;
        }
        FishingManager.instance.onBuyUpgrade += OnInventoryChanged;
        Perks.instance.onLevelUpSpell += OnInventoryChanged;
        if (scroll != null)
        {
            scroll.onUpdateUI += OnScrollWindowChanged;
        }
        Toolbox.instance.pearlBonuses.onPearlBonusesChanged += OnInventoryChanged;
        subscribed = true;
    }
    private void Unsubscribe()
    {
        if (!subscribed) return;
        if (FishInventory.instance != null)
        {
            FishInventory.instance.onInventoryChanged -= OnInventoryChanged;
        }
        FishingManager.instance.onBuyUpgrade -= OnInventoryChanged;
        Perks.instance.onLevelUpSpell -= OnInventoryChanged;

        if (scroll != null)
        {
            scroll.onUpdateUI -= OnScrollWindowChanged;
        }
        Toolbox.instance.pearlBonuses.onPearlBonusesChanged -= OnInventoryChanged;
        subscribed = false;
    }

    // --- Reactions ---
    private void OnInventoryChanged()
    {
        RebuildFromInventory();
        BindVisibleSlice();
    }

    private void OnScrollWindowChanged()
    {
        BindVisibleSlice();
    }

    // --- Logic ---
    private void RebuildFromInventory()
    {
        // The snapshot is a separate list, so sorting it leaves the stored inventory order
        // unchanged.
        snapshot.Clear();

        if (FishInventory.instance != null)
        {
            var list = FishInventory.instance.GetAllFishes();
            if (list != null) snapshot.AddRange(list);

        }


        if (sortByTypeThenTier)
        {
            // Sorts by tier descending, then type ascending, then level ascending, so a tier-3
            // fish precedes any tier-1 fish.
            snapshot.Sort((a, b) =>
            {
                int c = b.tier.CompareTo(a.tier); if (c != 0) return c;
                c = a.type.CompareTo(b.type); if (c != 0) return c;
                return a.level.CompareTo(b.level);
            });
        }

        // 告诉滚动器一共多少条
        if (scroll != null) scroll.SetElementCount(snapshot.Count);
    }

    /// <summary>只把滚动器当前可见窗口里的条目绑定到已有的 WindowButton 上</summary>
    private void BindVisibleSlice()
    {
        if (scroll == null || windowButtons == null) return;

        // Button i shows snapshot[start + i]. With 10 fish, start 8 and 5 buttons, buttons 0 and 1
        // show fish 8 and 9, and buttons 2 to 4 are hidden.
        int start = Mathf.Max(0, scroll.currentElementAtTop);
        int count = Mathf.Min(scroll.elementsPerPage, windowButtons.Length); // 可见格数=页条数
        int total = snapshot.Count;

        // 绑定可见档
        for (int i = 0; i < count; i++)
        {
            int idx = start + i;
            var wb = windowButtons[i];

            if (idx < total)
            {
                var fish = snapshot[idx];

                // Checking activeSelf skips redundant SetActive calls on each scroll update.
                if (!wb.gameObject.activeSelf) wb.gameObject.SetActive(true);

                wb.Initialize(fish);
            }
            else
            {
                if (wb.gameObject.activeSelf) wb.gameObject.SetActive(false);
            }
        }

        // 其余多余的 WindowButton（超过 count 的）也关掉
        for (int i = count; i < windowButtons.Length; i++)
        {
            if (windowButtons[i].gameObject.activeSelf)
                windowButtons[i].gameObject.SetActive(false);
        }
    }
}
