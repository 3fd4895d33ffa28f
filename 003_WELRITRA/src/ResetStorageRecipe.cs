using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script has functions for swapping the sprite between a plus sign and a reset sign.
/// </summary>
public class ResetStorageRecipe : MonoBehaviour
{
    public Image resetImage;
    public Button button;

    public Sprite plusSprite;
    public Sprite resetSprite;

    private void Reset()
    {
        // Sets the image and button to this object's own components when the component is added in
        // the editor.
        resetImage = GetComponent<Image>();
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Swaps the sprite of the object to display a reset icon.
    /// </summary>
    public void ShowResetIcon()
    {
        resetImage.sprite = resetSprite;
    }

    /// <summary>
    /// Swaps the sprite of the object to display a plus icon.
    /// </summary>
    public void ShowPlusIcon()
    {
        resetImage.sprite = plusSprite;
    }
}
