/*
 * Holds the sprites and eye materials that the skin and eye buttons read, and the birds those
 * buttons recolor. Open sets the target bird and shows the panel. For the giant nest's bird, it
 * also sets the FlyingDove bird as a second target. The panel counts as open while its object is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeBirdColorPanel : MonoBehaviour
{
    public BirdSkinButton[] birdSkinBtns;
    public BirdSkinButton[] birdFaceBtns;

    public KewiSkin selectedBird;
    public KewiSkin selectedBird2;

    public Material[] eyeMaterials;
    public Sprite[] birdSprites;

    public Button changeSkinBtn, changeEyeBtn;


    public bool isOpen { get { return gameObject.activeSelf; } }

    void Start()
    {

    }

    public void Open(KewiSkin kewiSkin)
    {
        selectedBird = kewiSkin;

        if (kewiSkin == Toolbox.instance.storyObjects.giantBirdNest.kewiSkin)
        {
            selectedBird2 = Singleton<FlyingDove>.instance.kewiSkin;
        }
        else
        {
            selectedBird2 = null;
        }
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
