using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One potion slot of the potion grid: a potion type at one level. Hovering shows it in the
/// panel's detail area; leaving clears that area again.
/// </summary>
public class PotionButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image icon;
    public TMP_Text levelText;
    public GameObject redDot;

    BuffType potionType;
    int level;

    PotionUI potionUI;

    public void Initialize(BuffType potionType, int level)
    {
        this.potionType = potionType;
        this.level = level;
        if (icon != null) icon.sprite = PotionManager.GetIcon(potionType, level);
        if (levelText != null) levelText.text = "Lv " + level;
    }

    /// <summary>
    /// Called when the potion panel closes: the potions are seen, so the red dot goes.
    /// </summary>
    public void OnClose()
    {
        if (redDot != null) redDot.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        potionUI = GetComponentInParent<PotionUI>(true);
        if (potionUI == null) return;
        potionUI.icon.enabled = true;
        potionUI.icon.sprite = PotionManager.GetIcon(potionType, level);
        potionUI.potionNameText.text = potionType.ToString().Replace('_', ' ') + " Lv " + level;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        potionUI = GetComponentInParent<PotionUI>(true);
        if (potionUI == null) return;
        potionUI.icon.enabled = false;
        potionUI.potionNameText.text = "";
        potionUI.potionDescText.text = "";
    }
}
