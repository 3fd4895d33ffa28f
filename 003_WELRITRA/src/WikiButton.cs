/*
 * One entry in the guidebook's item list. Initialize binds it to the ItemData whose ItemType
 * equals the index taken from the object's name, fills the icon and label, hides mooncake items
 * until gameData.hasMooncakeUpdate is set, and forwards clicks to the guidebook wiki. An object
 * that is inactive when Initialize runs is marked permanently hidden, gets the None item data, and
 * SetActive never shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using WebSocketSharp;

public class WikiButton : MonoBehaviour
{
    public TextMeshProUGUI text;
    public PopupScript popupScript;
    public Image image;
    public Image icon;
    [HideInInspector] public int index;
    public ItemData itemData;
    bool isPermanentlyHidden;

    void Reset()
    {
        // Editor fill-in of references; it expects a direct child named "Icon".
        text = GetComponentInChildren<TextMeshProUGUI>();
        popupScript = GetComponentInChildren<PopupScript>();
        icon = transform.Find("Icon").GetComponent<Image>();
    }

    public void Initialize()
    {
        // Must run before anything activates the object, since its activeSelf at this moment
        // decides permanent hiding.
        isPermanentlyHidden = !gameObject.activeSelf; //Cosmetics are hidden by default, but need to be left as activeSelf

        index = Toolbox.getIndex(name);

        if (isPermanentlyHidden)
        {
            itemData = Inventory.instance.getItemData(ItemType.None);

            return;
        }

        itemData = Inventory.instance.getItemData((ItemType)index);

        ItemType itemType = itemData.itemType;

        icon.sprite = itemData.icon;
        text.text = itemData.displayName;

        // Missing guide text only logs a warning; the button is still set up.
        if (itemData.HowToGet.IsNullOrEmpty() || itemData.HowToUse.IsNullOrEmpty()) Debug.LogWarning(itemType.ToString() + " has no info. Add it to WikiButton.cs");

        if (!Main.instance.gameData.hasMooncakeUpdate)
        {
            if(itemType == ItemType.MoonPlushie || itemType == ItemType.Mooncake || itemType == ItemType.RosyMooncake || itemType == ItemType.MixedMooncakeFilling
                || itemType == ItemType.MooncakeTongs || itemType == ItemType.MooncakeMold)
            {
                // These items are not marked permanently hidden, so a later SetActive(true) shows
                // them again.
                gameObject.SetActive(false);
            }
        }

        GetComponent<Button>().onClick.AddListener(()=>{ ClickedWikiButton(); });
    }

    public void SetSelected(bool isSelected)
    {
        // A selected entry uses the yellow button sprite and bold text; other entries use blue and
        // normal text.
        image.sprite = isSelected? SpriteCache.instance.button_yellow : SpriteCache.instance.button_blue;
        text.fontStyle = isSelected? FontStyles.Bold : FontStyles.Normal;
    }

    void ClickedWikiButton()
    {
        Toolbox.instance.guidebook.guidebookUi.wikia.ClickedWikiButton(this);
    }

    public void SetActive(bool activeSelf)
    {
        gameObject.SetActive(activeSelf && !isPermanentlyHidden);
    }
}
