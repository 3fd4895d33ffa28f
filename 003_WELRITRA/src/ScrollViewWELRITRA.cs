/*
 * Tracks which item of a longer list sits in the top row of a fixed set of child rows, and keeps
 * that index in step with the mouse wheel and a scrollbar. SetElementCount must run first: it
 * stores the total, sizes and shows or hides the scrollbar, and hides rows past the total.
 * Scrolling changes currentElementAtTop, and UpdateUI fires onUpdateUI so listeners can refill the
 * rows. The scrollbar reads 1 at the top of the list and 0 at the bottom.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewWELRITRA : MonoBehaviour
{
    public Scrollbar scrollBar;
    public Transform content;
    public int elementsPerPage = 6;
    public int currentElementAtTop = 0;
    int totalCount;

    public delegate void OnUpdateUI();
    public OnUpdateUI onUpdateUI;
    bool isTestScene;
    void Reset()
    {
        scrollBar = GetComponentInChildren<Scrollbar>();
        content = transform.Find("Viewport").Find("Content");
    }

    void Start()
    {
        scrollBar.onValueChanged.AddListener(OnValueChanged);
    }

    void Update()
    {
        // The wheel is read every frame, wherever the pointer is, so any wheel movement scrolls
        // this view while it is active.
        if (Input.mouseScrollDelta.y > 0)
            ScrollUp();
        if (Input.mouseScrollDelta.y < 0)
            ScrollDown();
    }

    public void SetElementCount(int totalCount)
    {
        this.totalCount = totalCount;
        // The handle shrinks with the number of scroll positions: 10 items at 6 per page give 5
        // positions, so the size is 1/5 = 0.2.
        scrollBar.size = 1f / (totalCount - elementsPerPage + 1);
        scrollBar.gameObject.SetActive(totalCount > elementsPerPage);
        var i = 0;
        foreach (Transform child in content)
        {
            child.gameObject.SetActive(i < totalCount);
            i++;
        }

        // The index is only reset when the new total leaves it past the last valid top row;
        // otherwise the current position is kept.
        var maxCurrentElement = Mathf.Max(totalCount - elementsPerPage, 0);
        if (currentElementAtTop > maxCurrentElement)
        {
            currentElementAtTop = 0;
            scrollBar.SetValueWithoutNotify(0);
            UpdateUI();
        }
    }

    [Button]
    void SetCountZero()
    {
        SetElementCount(0);
    }

    [Button]
    void SetCount2()
    {
        SetElementCount(2);
    }

    [Button]
    void SetCount6()
    {
        SetElementCount(6);
    }

    [Button]
    void SetCount10()
    {
        SetElementCount(10);
    }

    public void ScrollDown()
    {
        // The scrollbar is hidden when every item fits on one page, so this guard also blocks
        // scrolling then.
        if (!scrollBar.gameObject.activeSelf) return;

        currentElementAtTop++;
        // With 10 items and 6 per page the last valid top index is 4, so a fifth step down is
        // clamped back to 4.
        var maxCurrentElement = totalCount - elementsPerPage;
        if (currentElementAtTop > maxCurrentElement)
        {
            currentElementAtTop = maxCurrentElement;
        }
        UpdateUI();
    }

    public void ScrollUp()
    {
        if (!scrollBar.gameObject.activeSelf) return;

        currentElementAtTop--;
        if (currentElementAtTop < 0)
        {
            currentElementAtTop = 0;
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        onUpdateUI?.Invoke();

        if (isTestScene)
        {
            var texts = content.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
            var i = 0;
            foreach (var t in texts)
            {
                t.text = (i + currentElementAtTop).ToString();
                i++;
            }
        }

        // The value is inverted so the top maps to 1: with range 4 and top index 1 the bar is set
        // to 1 - 1/4 = 0.75.
        var range = totalCount - elementsPerPage;
        scrollBar.SetValueWithoutNotify(range != 0 ? 1f - ((float)currentElementAtTop / range) : 1f);
    }

    void OnValueChanged(float value)
    {
        // The inverse of UpdateUI: a value of 0.75 with range 4 gives round(0.25 × 4) = 1.
        currentElementAtTop = Mathf.RoundToInt((1f - value) * (totalCount - elementsPerPage));
        UpdateUI();
    }
}
