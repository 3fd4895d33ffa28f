/*
 * Button that shows how many characters of one type exist and, when clicked, switches the
 * characters panel to that type, with a warning when there are none. Offline the count is read
 * when the button is enabled; online it is re-read every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;

public class SelectCharTypeBtn : MonoBehaviour {

    public CharacterType characterType;
    public TMP_Text countText;
    public Button button;
    public TabButton tabButton;

    int characterCount;

    /// <summary>
    /// Editor Reset that fills missing references from this object and its children.
    /// </summary>
    void Reset() {
        if (countText == null) {
            countText = GetComponentInChildren<TMP_Text>();
        }
        if (button == null) {
            button = GetComponent<Button>();
        }
    }

    void Start() {
        button.onClick.AddListener(ClickedBtn);
    }

    void OnEnable() {
        UpdateCharacterCountText();
    }

    void Update() {
        if (!PhotonNetwork.OfflineMode) {
            UpdateCharacterCountText();
        }
    }

    void UpdateCharacterCountText() {
        // Types without a case keep the last stored count, which starts at zero. Bird, Parrot and
        // Seagull read the count from the bird manager returned for that type.
        switch (characterType) {
            case CharacterType.Settler:
                characterCount = CharacterManager.instance.humanCount;
                break;
            case CharacterType.DeadSettler:
                characterCount = CharacterManager.instance.deadSettlerCount;
                break;
            case CharacterType.Human:
                characterCount = CharacterManager.instance.humanCount;
                break;
            case CharacterType.Bot:
                characterCount = CharacterManager.instance.botCount;
                break;
            case CharacterType.Animal:
                break;
            case CharacterType.Cat:
                break;
            case CharacterType.Dog:
                break;
            case CharacterType.Mouse:
                characterCount = CharacterManager.instance.mouseCount;
                break;
            case CharacterType.Bird:
                characterCount = BirdManager.GetBirdManager(characterType).birdCount;
                break;
            case CharacterType.Crow:
                break;
            case CharacterType.Lovebird:
                break;
            case CharacterType.Parrot:
                characterCount = BirdManager.GetBirdManager(characterType).birdCount;
                break;
            case CharacterType.Pigeon:
                break;
            case CharacterType.Seagull:
                characterCount = BirdManager.GetBirdManager(characterType).birdCount;
                break;
        }

        countText.text = characterCount.ToString();
    }

    /// <summary>
    /// Uses the boathouse panel in the boathouse scene and the Toolbox panel everywhere else; the
    /// zero check uses the count from the last refresh.
    /// </summary>
    void ClickedBtn() {
        if (Scenes.isBoathouseScene) {
            Boathouse.instance.uiManager.charactersPanel.SetCharacterType(characterType);
        }
        else {
            Toolbox.instance.charactersPanel.SetCharacterType(characterType);
        }

        if (characterCount <= 0) {
            MessageScript.instance.DisplayMessageWithKey(LoadMessageStrings.GetKey("You have no {0}"), LoadMessageStrings.GetCharacterOrAnimalString(characterType), "", 2f);
        }
    }
}
