using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Cookbook uses this to update the visibility and size based on the recipe
/// </summary>
public class RecipeTooltip : MonoBehaviour
{

    public static RecipeTooltip instance;
    [Tooltip("Whether this should be the singleton instance. False for the one in Wikia.")]
    public bool isInstance = true;
    public bool followMouse = true;

    public GameObject popup;

    // The icons of the ingredients
    public ItemSlot[] ingredientIcons;

    // The icons of the output
    public ItemSlot[] outputIcons;

    public TextMeshProUGUI durationText;

    RectTransform rectTransform;
    Canvas canvas;
    public Vector2 followMouseOffset;

    private void Reset()
    {
        popup = transform.Find("RPopup").gameObject;
        ingredientIcons = GetComponentsInChildren<ItemSlot>();
        outputIcons = GetComponentsInChildren<ItemSlot>();
    }

    private void Awake()
    {
        Initialize();
    }

    bool isInitialized;
    void Initialize()
    {
        if (isInitialized) { return; }
        if (isInstance)
        {

            instance = this;
        }
        rectTransform = popup.GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();

        // A tooltip that follows the mouse makes the ingredient slots skip their own tooltip
        // updates.
        foreach (var i in ingredientIcons) {
            i.needsToUpdateTooltips = !followMouse;
        }
        // Update only runs for mouse-following tooltips; the others stay where they are placed.
        enabled = followMouse;

        isInitialized = true;
    }

    public void SetActive(bool activeSelf)
    {
        popup.SetActive(activeSelf);
    }

    private void Update()
    {
        // The pivot is snapped to the edge nearest the mouse in the outer thirds of the screen so
        // the popup opens away from that edge; in the middle third the previous pivot is kept.
        Vector2 pivot = rectTransform.pivot;

        // Calculate the threshold values for the three parts of the screen
        float screenWidth = Screen.width;
        float firstThirdWidthStart = screenWidth * 0.33f;
        float thirdThirdWidthStart = screenWidth * 0.66f;

        float screenHeight = Screen.height;
        float firstThirdHeightStart = screenHeight * 0.33f;
        float thirdThirdHeightStart = screenHeight * 0.66f;

        // Determine which part of the screen the mouse is in horizontally
        if (Input.mousePosition.x < firstThirdWidthStart)
        {
            pivot.x = 0f;
        }
        else if (Input.mousePosition.x > thirdThirdWidthStart)
        {
            pivot.x = 1f;
        }

        // Determine which part of the screen the mouse is in vertically
        if (Input.mousePosition.y < firstThirdHeightStart)
        {
            pivot.y = 0f;
        }
        else if (Input.mousePosition.y > thirdThirdHeightStart)
        {
            pivot.y = 1f;
        }
        rectTransform.pivot = pivot;

        if (popup.activeSelf && followMouse)
        {
            Vector3 _offset = followMouseOffset;
            // Fix pivots:
            if (rectTransform.pivot.x > 0.5f)
            {
                _offset.x *= -1;
            }
            if (rectTransform.pivot.y > 0.5f)
            {
                _offset.y *= -1;
            }

            // Update position
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                Vector3 newPos = Input.mousePosition + _offset;
                rectTransform.position = newPos;
            }
            else
            {
                Vector2 pos;
                // In camera or world space the offset is multiplied by 10 and the screen point is
                // converted through the canvas's camera.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition + _offset * 10, canvas.worldCamera, out pos);
                rectTransform.position = canvas.transform.TransformPoint(pos);
            }
        }
    }

    /// <summary>
    /// Initializes first, because this can be called on an object whose Awake has not run yet.
    /// </summary>
    public void SetRecipe(Recipe recipe)
    {
        Initialize();

        // Activate ingredient icons that have an item.
        int n = 0;
        foreach (ItemSlot itemSlot in ingredientIcons)
        {
            if (n < recipe.ingredients.Length)
            {
                itemSlot.gameObject.SetActive(true);
                ingredientIcons[n].Initialize(Inventory.instance.getItemData(recipe.ingredients[n]));
                ingredientIcons[n].icon.sprite = Inventory.instance.getItemData(recipe.ingredients[n]).icon;
                ingredientIcons[n].countText.text = recipe.ingredientCounts[n].ToString() + "";
            }

            // If not, then hide the icon.
            else
            {
                itemSlot.gameObject.SetActive(false);
            }

            n++;
        }

        // Chances are shown on every output as soon as any single output is below 100%.
        bool showChances = false;
        for (int i = 0; i < recipe.chances.Length; i++)
        {
            if (recipe.chances[i] < 100)
            {
                showChances = true;
                break;
            }
        }

        // Activates the needed icons for the UI.
        n = 0;
        foreach (ItemSlot itemSlot in outputIcons)
        {
            // If there's an item, then set its icon and count.
            if (n < recipe.outputs.Length)
            {
                itemSlot.gameObject.SetActive(true);
                outputIcons[n].Initialize(Inventory.instance.getItemData(recipe.outputs[n]));
                outputIcons[n].icon.sprite = Inventory.instance.getItemData(recipe.outputs[n]).icon;
                outputIcons[n].countText.text = string.Format("{0}", recipe.outputCounts[n]);
                if (showChances)
                {
                    outputIcons[n].countText.text += string.Format("\n{0}%", recipe.chances[n]);
                }
            }

            // If not, then hide the icon.
            else
            {
                itemSlot.gameObject.SetActive(false);
            }

            n++;
        }

        durationText.text = Game.ConvertToString(recipe.duration, 1) + "s";

        // Resize the recipe popup based on the number of ingredient and output icons
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
