/*
 * Each cell in the settler-priorities grid pairs one character with one building type. A red cell
 * means that type is in the character's excluded set; a green cell means it is not. Initialize
 * must run before the cell shows any colour. A click, or entering the cell with the left button
 * held, flips the type's membership in the set, repaints the sprite and then asks the overview to
 * refresh its building counts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SPOBox : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    public bool isRed { get; private set; }
    public Sprite spopBoxRedSprite;
    public Sprite spopBoxGreenSprite;
    public Image image;

    private Character c;
    private SettlerPrioritiesOverview spo;
    private int index;
    private BuildingType buildingType;
    private bool isInitialized;
    public Color red = Color.red;
    public Color green = Color.green;

    /// <summary>
    /// Entering with the left button already held also toggles, so one drag across the grid can
    /// flip several cells in a row.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Input.GetMouseButton(0))
        {
            Toggle();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Toggle();
    }

    private void Awake()
    {
    }

    public void Initialize(Character c, SettlerPrioritiesOverview spo, int index)
    {
        this.c = c;
        this.spo = spo;
        this.index = index;
        // The type is cached for Toggle, while UpdateDisplayedColorUI reads it again from
        // spo.icons at the same index.
        this.buildingType = spo.icons[index].buildingData.buildingType;
        isInitialized = true;
        UpdateDisplayedColorUI();
    }

    public void UpdateDisplayedColorUI()
    {
        if (isInitialized)
        {
            // isRed is recomputed from the character's set rather than flipped locally, so changes
            // made elsewhere (set all, paste) appear once this is called.
            isRed = c.excludedBuildings.Contains(spo.icons[index].buildingData.buildingType);
            image.sprite = isRed ? spopBoxRedSprite : spopBoxGreenSprite;
        }
    }

    public void Toggle()
    {
        // This branch relies on isRed matching the set, which holds because every toggle ends by
        // recomputing it below.
        if (isRed)
        {
            c.excludedBuildings.Remove(buildingType);
        }
        else
        {
            c.excludedBuildings.Add(buildingType);
        }

        UpdateDisplayedColorUI();

        spo.UpdateAllBuildingNumberTexts();
    }
}
