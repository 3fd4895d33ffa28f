/*
 * One selectable swatch in a ColorButtons group for a single appearance category. Its index comes
 * from the object's name through Toolbox.getIndex when the group's Awake calls Initialize, so it
 * is ready before Start. Start uses it to pick the preview from the first player skin's data: skin
 * colour, eye or mouth texture, hair material, or a hair-type number. A click is refused while the
 * lock icon is shown; otherwise the group highlights this button and the matching
 * CharacterSelection setter applies the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour
{
    public enum ColorButtonType
    {
        Clothes,
        Skin,
        Eye,
        Mouth,
        HairColor,
        HairType
    }

    private ColorButtons colorButtons;
    public int index { get; private set; }
    public ColorButtonType colorButtonType;
    public Image icon;
    public Image lockIcon;
    public TMPro.TMP_Text text;
    public Outline outline;

    /// <summary>
    /// The lock state lives only in the lock icon's active flag, and SetIsLocked and isLocked both
    /// go through it.
    /// </summary>
    public bool isLocked => lockIcon.gameObject.activeSelf;

    public void Initialize(ColorButtons cb)
    {
        colorButtons = cb;
        index = Toolbox.getIndex(name);

        // Skin swatches with index 7 or above start locked, and every other button starts
        // unlocked.
        if (colorButtonType == ColorButtonType.Skin && index >= 7)
            SetIsLocked(true);
        else
            SetIsLocked(false);
    }

    public void SetIsLocked(bool isLocked)
    {
        lockIcon.gameObject.SetActive(isLocked);
    }

    private void Start()
    {
        // Clothes has no case below, so clothes buttons keep their own image and only forward
        // their index when clicked.
        GetComponent<Button>().onClick.AddListener(() => { ClickedCharacterColorButton(); });

        if (colorButtonType == ColorButtonType.Skin)
        {
            GetComponent<Image>().color = CharacterSelection.instance.playerSkins[0].playerSkinData.skinColors[index];
        }
        else if (colorButtonType == ColorButtonType.Eye)
        {
            icon.sprite = TextToImage.TextureToSprite(CharacterSelection.instance.playerSkins[0].playerSkinData
                .eyeTextures[index]);
            icon.color = index == 10 ? Color.white : Color.black;
            icon.transform.localPosition = new Vector3(0, -10, 0);
            icon.gameObject.SetActive(true);
        }
        else if (colorButtonType == ColorButtonType.Mouth)
        {
            icon.sprite = TextToImage.TextureToSprite(CharacterSelection.instance.playerSkins[0].playerSkinData
                .mouthTextures[index]);
            icon.transform.localPosition = new Vector3(0, 13, 0);
            icon.gameObject.SetActive(true);
        }
        else if (colorButtonType == ColorButtonType.HairColor)
        {
            var hairMat = CharacterSelection.instance.playerSkins[0].playerSkinData.hairMats[index];
            GetComponent<Image>().color = hairMat.color;
            icon.gameObject.SetActive(hairMat.IsKeywordEnabled("_EMISSION"));
        }
        else if (colorButtonType == ColorButtonType.HairType)
        {
            // Hair types are labelled from 1, so index 0 shows "1"; "F0" formats with no decimals.
            text.text = (index + 1).ToString("F0");
            text.gameObject.SetActive(true);
        }
    }

    public void ClickedCharacterColorButton()
    {
        if (isLocked)
        {
            MessageScript.instance.DisplayMessageWithKey("Locked", "", "", 2f);
            return;
        }

        // The highlight is set before the setter runs, and it happens only after the lock check
        // has passed.
        colorButtons.Select(this);

        if (colorButtonType == ColorButtonType.Clothes)
            CharacterSelection.instance.SetCloth(index);
        else if (colorButtonType == ColorButtonType.Skin)
            CharacterSelection.instance.SetSkin(index);
        else if (colorButtonType == ColorButtonType.Eye)
            CharacterSelection.instance.SetEyes(index);
        else if (colorButtonType == ColorButtonType.Mouth)
            CharacterSelection.instance.SetMouth(index);
        else if (colorButtonType == ColorButtonType.HairColor)
            CharacterSelection.instance.SetHairColor(index);
        else if (colorButtonType == ColorButtonType.HairType) CharacterSelection.instance.SetHairType(index);
    }

    public void SetHighlightActive(bool isActive)
    {
        outline.enabled = isActive;
    }
}
