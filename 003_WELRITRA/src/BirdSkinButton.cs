/*
 * Drives one button of the bird color panel. Toolbox.getIndex derives an index from the object's
 * name, and that index picks an entry in the panel's sprite array or eye material array. Start
 * sets the button image from that entry. ClickedBtn applies the same index as skin or eye to the
 * selected bird, and also to the second bird when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdSkinButton : MonoBehaviour
{
    public BirdBtnType birdBtnType;
    public ChangeBirdColorPanel changeBirdColorPanel;
    public Button button;
    int index;
    public Image image;


    void Reset()
    {
        changeBirdColorPanel = GetComponentInParent<ChangeBirdColorPanel>();
        button = GetComponent<Button>();
    }

    void Start()
    {
        // The index must be in range for birdSprites or eyeMaterials, whichever this button's type
        // reads.
        index = Toolbox.getIndex(name);
        button.onClick.AddListener(ClickedBtn);

        if (birdBtnType == BirdBtnType.Skin)
        {
            image.sprite = changeBirdColorPanel.birdSprites[index];
        }
        else
        {
            // Eye buttons show the eye material's main texture, converted to a sprite.
            image.sprite = TextToImage.TextureToSprite(changeBirdColorPanel.eyeMaterials[index].mainTexture);
        }
    }

    void ClickedBtn()
    {
        if (birdBtnType == BirdBtnType.Skin)
        {
            changeBirdColorPanel.selectedBird.SetSkin(index);
            if (changeBirdColorPanel.selectedBird2)
            {
                changeBirdColorPanel.selectedBird2.SetSkin(index);
            }
        }
        else
        {
            changeBirdColorPanel.selectedBird.SetEye(index);
            if (changeBirdColorPanel.selectedBird2)
            {
                changeBirdColorPanel.selectedBird2.SetEye(index);
            }
        }
    }

    public enum BirdBtnType
    {
        Skin,
        Eye
    }
}
