using UnityEngine;

/// <summary>
/// Scene-wide holder of shared sprites and materials, so scripts can reach them without their own
/// references.
/// </summary>
public class SpriteCache : MonoBehaviour
{
    public static SpriteCache instance;

    [Header("Buttons")]
    public Sprite button_blue;
    public Sprite button_green;
    public Sprite button_grey;
    public Sprite button_orange;
    public Sprite button_purple;
    public Sprite button_red;
    public Sprite button_yellow;

    [Header("Icons")]
    public Sprite brokenBone;
    public Sprite coin;
    public Sprite damage;
    public Sprite expOrb;
    public Sprite health;
    public Sprite house;
    public Sprite hpRegen;
    public Sprite lockSprite;
    public Sprite medal;
    public Sprite shield;
    public Sprite sp;
    public Sprite speed;

    [Header("Materials")]
    public Material brownBlinn;
    public Material goldBlinn;
    public Material greyBlinn;

    [Tooltip("Looked up by name with GetSprite, e.g. outfit icons.")]
    public Sprite[] sprites = new Sprite[0];

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the first sprite with this exact name, or null when none has it.
    /// </summary>
    public Sprite GetSprite(string spriteName)
    {
        foreach (Sprite sprite in sprites)
        {
            if (sprite != null && sprite.name == spriteName)
            {
                return sprite;
            }
        }
        Debug.LogWarning("SpriteCache: no sprite named " + spriteName);
        return null;
    }

    /// <summary>
    /// Green for a button that can be pressed, grey for one that cannot.
    /// </summary>
    public static Sprite GetBtnSprite(bool isEnabled)
    {
        return isEnabled ? instance.button_green : instance.button_grey;
    }
}
