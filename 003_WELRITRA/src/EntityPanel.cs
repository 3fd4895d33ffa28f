/*
 * Shows a selected entity in a panel whose optional buttons are wired once in Awake. OpenPanel
 * must be called with the entity before any handler runs, since the handlers act on the stored
 * entity. Talk, gift, unstuck and delete are virtual hooks that either do nothing or only close
 * the panel here, so derived panels can override them. The developer debug panel follows the
 * game's developer mode each time the panel is enabled, until it is closed permanently.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Base panel showing the details of a selected entity
public class EntityPanel : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI ageText;
    public TextMeshProUGUI overdriveTextFixed;
    public TextMeshProUGUI overdriveText;
    public TextMeshProUGUI stateText;
    public TextMeshProUGUI bodyText;

    [Header("Optional")]
    [Tooltip("Animal icon (for DogPanel)")]
    public Image icon;
    public Button editNameButton;
    public Button talkButton;
    public Button giftButton;
    public Button focusButton;
    public Button priorityButton;
    public Button deleteButton;
    public Button unstuckButton;
    public AddKewiTraitButton addKewiTraitButton;

    [Header("Optional Debug Btns")]
    public Button zeroStatButton;
    public Button lowStatButton;
    public Button zeroSleepButton;
    public Button lowSleepButton;
    public Button refillButton;
    public Button injuryButton;

    [Header("Optional Debug Panel")]
    public GameObject editorDebugPanel;
    public TextMeshProUGUI debugText;
    public TextMeshProUGUI debugText2;

    /// <summary>
    /// Once set, OnEnable stops showing the debug panel again for the life of this component, even
    /// in developer mode.
    /// </summary>
    private bool hasClosedDebugPanelPermanently;
    /// <summary>
    /// Filled in Awake, and the true argument also picks up StatBar children on inactive objects.
    /// </summary>
    protected StatBar[] statBars;

    /// <summary>
    /// Resolved on each access: null in the boathouse scene, otherwise the UI manager's shared
    /// rename panel.
    /// </summary>
    public RenameSettlerPanel renameSettlerPanel => Scenes.isBoathouseScene ? null : UIManager.instance.renameSettlerPanel;

    public Entity entity { get; private set; }

    protected virtual void OnEnable()
    {
        // Runs every time the panel is shown, so a change to developer mode takes effect on the
        // next open.
        if (editorDebugPanel && !hasClosedDebugPanelPermanently)
        {
            editorDebugPanel.SetActive(Game.current.developerMode);
        }
    }

    protected virtual void Awake()
    {
        statBars = GetComponentsInChildren<StatBar>(true);

        // Every button is optional, so listeners are added only for those assigned in the
        // inspector. They are added once, because Awake runs once per object.
        if (talkButton)
        {
            talkButton.onClick.AddListener(() => ClickedTalkButton());
        }
        if (giftButton)
        {
            giftButton.onClick.AddListener(() => ClickedGiftButton());
        }
        if (focusButton)
        {
            focusButton.onClick.AddListener(() => FocusOnSelectedCharacter());
        }
        if (priorityButton)
        {
            priorityButton.onClick.AddListener(() => Toolbox.instance.characterManager.settlerPrioritiesContainer.Open(true));
        }
        if (editNameButton)
        {
            editNameButton.onClick.AddListener(() => ClickedEditName());
        }
        if (deleteButton)
        {
            deleteButton.onClick.AddListener(() => ClickedDeleteButton());
        }
        if (unstuckButton)
        {
            unstuckButton.onClick.AddListener(() => ClickedUnstuckButton());
        }
    }

    private void ClickedEditName()
    {
        renameSettlerPanel.Open(entity);
    }

    public void CloseDebugPanelPermanently()
    {
        hasClosedDebugPanelPermanently = true;
        editorDebugPanel.SetActive(false);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public virtual void ClickedDeleteButton()
    {
        Close();
    }

    public virtual void ClickedUnstuckButton()
    {
    }

    /// <summary>
    /// Stores the entity that later handlers use, and sets only the delete button's visibility. The
    /// button shows for the six listed animal types only, and any other character type hides it.
    /// </summary>
    public virtual void OpenPanel(Entity entity)
    {
        this.entity = entity;

        if (deleteButton)
        {
            bool canBeDeleted = entity.characterType == CharacterType.Dog
                || entity.characterType == CharacterType.Cat
                || entity.characterType == CharacterType.Mouse
                || entity.characterType == CharacterType.Kewi
                || entity.characterType == CharacterType.Seagull
                || entity.characterType == CharacterType.Clownfish;
            deleteButton.gameObject.SetActive(canBeDeleted);
        }
    }

    public virtual void ClickedTalkButton()
    {
    }

    public virtual void ClickedGiftButton()
    {
    }

    /// <summary>
    /// Does nothing while no entity has been opened.
    /// </summary>
    private void FocusOnSelectedCharacter()
    {
        if (entity != null)
        {
            entity.FollowThisCharacter();
        }
    }
}
