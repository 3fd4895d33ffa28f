/*
 * Swaps a mascot image's sprite in response to hover, exit and press events on wishlist,
 * screenshot and no buttons, plus hovering the component itself. The resting sprite comes from the
 * saved hasWishlisted setting. A wishlist press sets and saves that setting, so from then on the
 * resting face is love instead of happy, and hovering "no" shows thumbsUp instead of tears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class WishlistTurtle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image turtle;
    public Sprite happy;
    public Sprite holdBreath;
    public Sprite rainbow;
    public Sprite love;
    public Sprite tears;
    public Sprite thumbsUp;
    public Sprite wink;
    public GameObject heartBubble;

    /// <summary>
    /// Read on every call, so it follows the saved setting right away.
    /// </summary>
    Sprite defaultSprite { get { return SaveLoad.settings.hasWishlisted ? love : happy; } }

    public void OnHoverWishlist()
    {
        turtle.sprite = holdBreath;
    }

    public void OnExitWishlist()
    {
        turtle.sprite = defaultSprite;
    }

    public void OnPressWishlist()
    {
        // Saved right away, so the flag survives a restart.
        SaveLoad.settings.hasWishlisted = true;
        SaveLoad.saveSettings();
        heartBubble.SetActive(true);
        turtle.sprite = defaultSprite;
    }

    public void OnHoverScreenshot()
    {
        turtle.sprite = rainbow;

    }

    public void OnExitScreenshot()
    {
        turtle.sprite = defaultSprite;
    }

    public void OnHoverNo()
    {
        turtle.sprite = (SaveLoad.settings.hasWishlisted ? thumbsUp : tears);
    }

    public void OnExitNo()
    {
        turtle.sprite = defaultSprite;
    }

    /// <summary>
    /// Fires when the pointer enters this component's own UI area, independent of the button
    /// handlers.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        turtle.sprite = wink;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        turtle.sprite = defaultSprite;
    }

    public void ShowLove()
    {
        turtle.sprite = love;
    }

    public void ShowDefault()
    {
        turtle.sprite = defaultSprite;
    }
    public void ShowThumbsUp()
    {
        turtle.sprite = thumbsUp;
    }
}
