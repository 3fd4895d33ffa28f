/*
 * Start captures one portrait sprite from the player's portrait camera into a static field and
 * then switches the camera off. Activate, exposed as an inspector button, switches the camera back
 * on and captures again.
 */
using NaughtyAttributes;
using UnityEngine;

public class TakePortrait : MonoBehaviour
{
    private Camera portraitCam;

    public static TakePortrait instance;
    public static Sprite portraitSprite;

    private void Start()
    {
        instance = this;
        TakePortraitNow();
    }

    private void TakePortraitNow()
    {
        portraitCam = Toolbox.instance.player.portraitCamHolder.portraitCam;
        portraitSprite = TextToImage.CaptureScreenPortrait(portraitCam);
        // The camera is switched off after each capture, which is why Activate must switch it on
        // before capturing again.
        portraitCam.gameObject.SetActive(false);
    }

    [Button]
    public void Activate()
    {
        portraitCam.gameObject.SetActive(true);
        TakePortraitNow();
    }
}
