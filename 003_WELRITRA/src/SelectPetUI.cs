/*
 * Lets the local player step through bird pet types and shows the current pet's icon, a locked
 * state and a tooltip text. Start hides the panel when the game has no bird pets. Next and
 * previous ask the player's BirdPetManager to change the type, then UpdateUI reads the result back
 * from Game.current and the manager's current pet.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectPetUI : MonoBehaviour
{
    public static bool CanShowLockedPets = true;
    public Image bgImage;
    public Image icon;

    public TMP_Text petNameText;
    public Button nextBtn;
    public Button prevBtn;

    public PopupScript popupScript;

    public Image lockedIcon;

    BirdPetManager birdPetManager;
    void Start()
    {
        // OnEnable runs before Start, so UpdateUI has already run once by the time the panel may
        // be hidden here.
        if (!Main.instance.gameData.hasBirdPets)
        {
            gameObject.SetActive(false);
        }

        nextBtn.onClick.AddListener(NextPet);
        prevBtn.onClick.AddListener(PrevPet);
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    void NextPet()
    {
        birdPetManager.IncreasePetType();
        UpdateUI();
    }

    void PrevPet()
    {
        birdPetManager.DecreasePetType();
        UpdateUI();
    }

    void UpdateUI()
    {
        // The manager is fetched on first refresh; NextPet and PrevPet use the field directly and
        // rely on OnEnable having filled it.
        if (birdPetManager == null)
            birdPetManager = PlayerManager.LocalPlayerInstance.playerScript.birdPetManager;

        if (birdPetManager.currentPet == null)
            icon.enabled = false;
        else
        {
            icon.enabled = true;
            icon.sprite = birdPetManager.currentPet.icon;
        }

        // The pet type's integer value indexes the unlock flags, so the array order must match the
        // PetType enum.
        bool isLocked = !Game.current.birdPetsUnlocked[(int)Game.current.petType];

        lockedIcon.gameObject.SetActive(isLocked);
        // Locked pets get a pink background and a grey icon, while unlocked ones keep both white.
        bgImage.color = isLocked ? new Color(1, 0.8f, 0.8f) : Color.white;
        icon.color = isLocked ? new Color(0.5f, 0.5f, 0.5f) : Color.white;

        switch (Game.current.petType)
        {
            // Types with no case here leave the tooltip body as it was from the previous pet.
            default:
                break;
            case PetType.None:
                popupScript.body = LoadTraitStrings.GetKey("traitName_0000");
                break;
            case PetType.Parrot:
                popupScript.body = LoadMessageStrings.GetCharacterOrAnimalString(CharacterType.Parrot);
                break;
            case PetType.Kewi:
                popupScript.body = LoadMessageStrings.GetCharacterOrAnimalString(CharacterType.Kewi);
                break;
            case PetType.Seagull:
                popupScript.body = LoadMessageStrings.GetCharacterOrAnimalString(CharacterType.Seagull);
                break;
            case PetType.Kiwi:
                popupScript.body = LoadMessageStrings.GetCharacterOrAnimalString(CharacterType.Kiwi);
                break;
            case PetType.Caique:
                popupScript.body = LoadMessageStrings.GetKey("Caique");
                break;
        }
    }
}
