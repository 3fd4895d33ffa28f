/*
 * One tab header that takes its index from its object name, forwards clicks to the nearest
 * TabButtons parent, and shows selection by swapping the sprite, tinting the colour or toggling an
 * effect object. TabButtons can call Initialize before Awake for inactive children; hasAwoken
 * stops the click listener from being added twice.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class TabButton : MonoBehaviour
{
    public enum SpriteChangeType { Sprite, ColorTint, GameObject }
    public SpriteChangeType spriteChangeType;

    public bool spriteChange => spriteChangeType == SpriteChangeType.Sprite;
    public bool colorTintChange => spriteChangeType == SpriteChangeType.ColorTint;
    public bool gameObjectActivated => spriteChangeType == SpriteChangeType.GameObject;

    [ShowIf("colorTintChange")] public Color color = new Color(1, .5f, 0);
    [ShowIf("spriteChange")] public Sprite selectedSprite;
    [ShowIf("gameObjectActivated")] public GameObject selectedEffect;

    /// <summary>
    /// Captured in Initialize, so deselecting restores the sprite and colour the button started
    /// with.
    /// </summary>
    public Sprite defaultSprite { get; private set; }

    public Button button { get; private set; }
    public int index { get; private set; }
    public bool hasAwoken { get; private set; }

    private Color defaultColor;

    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (hasAwoken) return;

        index = Toolbox.getIndex(name);
        button = GetComponent<Button>();

        button.onClick.AddListener(ClickedButton);
        defaultSprite = button.image.sprite;

        defaultColor = button.image.color;

        hasAwoken = true;
    }

    private void Start()
    {
        // Reads the same name-based index Initialize already set.
        index = Toolbox.getIndex(name);
    }

    void ClickedButton()
    {
        GetComponentInParent<TabButtons>().OpenTab(index);
    }

    public void SetSelected(bool isSelected)
    {
        // Ignores calls made before Initialize, while button and the defaults are still unset.
        if (!hasAwoken) return;

        if (spriteChange)
        {
            button.image.sprite = isSelected ? selectedSprite : defaultSprite;
        }
        else if (colorTintChange)
        {
            button.image.color = isSelected ? color : defaultColor;
        }
        else
        {
            // Any type other than Sprite or ColorTint ends up here, and it needs selectedEffect
            // assigned.
            selectedEffect.SetActive(isSelected);
        }
    }
}
