/*
 * Ring on the sell-interval fishing upgrade panel that fills with auto-sell progress and turns
 * from yellow to green as it fills, showing the percent, so a quarter of the interval shows 25%.
 */
using UnityEngine;
using UnityEngine.UI;

public class MerchantRing : MonoBehaviour
{
    public Image image;
    public FishingUpgradePanel fup;
    public PopupScript popupScript;

    private void Reset()
    {
        image = GetComponent<Image>();
    }

    public void UpdateActiveSelf()
    {
        gameObject.SetActive(fup.upgradeType == FishingUpgradeType.SellInterval);
    }

    void Update()
    {
        image.fillAmount = Game.current.fishAutoSellElapsed / FishingManager.instance.CurrentSellInterval;
        image.color = Color.Lerp(Color.yellow, Color.green, image.fillAmount);
        popupScript.body = (image.fillAmount * 100f).ToString("F0") + "%";
    }
}
