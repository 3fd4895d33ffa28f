/*
 * Offers one companion as a card. GenerateCard fills in the name, icon, unlocked perk and star
 * count, and a click hires the companion. Hiring adds the companion, closes the choice popup,
 * shows the hired screen and plays a sound. It then recalculates all perks, updates achievements
 * and rechecks a menu button's red dot.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CompanionCardButton : MonoBehaviour
{
    public CompanionData data;
    public Image icon;
    public Image skillIcon;
    public PopupScript skillIconPopupScript;
    public TMP_Text titleText;
    public TMP_Text descText;
    public Button button;
    public Image skillBorderTop;
    public Image skillBorderBtm;
    public GameObject whiteFlash;
    public GameObject goldenBorder;
    public Image[] stars;
    int level;

    void Reset()
    {
        button = GetComponent<Button>();
    }

    public void UpdateStarCount()
    {
        // The golden border needs a positive level and at least two saved companions.
        goldenBorder.SetActive(level > 0 && Game.current.companionSaveDatas.Count >= 2);

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < level-1);
        }
    }
    
    public void GenerateCard(CompanionType companionType)
    {
        data = CompanionManager.instance.GetData(companionType);
        titleText.text = data.displayName;
        icon.sprite = data.icon;
        // A companion without a perk gets no skill icon or description. Others show the perk icon,
        // a tooltip with its description and level text, and a NEW SKILL! line, plus a skill point
        // bonus line when SP_PER_COMPANION is above zero.
        if(data.perkToUnlock == SkillId.None)
        {
            skillIcon.gameObject.SetActive(false);
            descText.text = "";
            Debug.Log($"{companionType} does not unlock a perk");
        }
        else
        {
            Perk attachedPerk = Perks.instance.GetPerk(data.perkToUnlock);
            skillIcon.gameObject.SetActive(true);
            skillIcon.sprite = attachedPerk.icon;
            skillIconPopupScript.title = attachedPerk.name;
            // An empty description drops the blank-line separator, so the tooltip starts with the
            // level text.
            skillIconPopupScript.body = (attachedPerk.desc == "" ? "" : attachedPerk.desc+"\n\n") + attachedPerk.GetCurrentAndNextLevelText();
            descText.text = LoadGeneralStrings.GetKey("NEW SKILL!");

            if(CompanionManager.SP_PER_COMPANION > 0)
                descText.text += "\n<rainb>+" + CompanionManager.SP_PER_COMPANION + " " + Item.GetSprite(ItemType.Skill_Point) + "</rainb>";

            // Passive perks get a pink border, others an orange one.
            skillBorderBtm.color = skillBorderTop.color = attachedPerk.isPassive ? new Color(1.0f, 0.5f, 1.0f) : new Color(1.0f, 0.8f, 0.5f);
        }
        // These five types get level 2, which shows one star, while all others get 0 and show
        // none.
        switch (companionType)
        {
            case CompanionType.Goldfish:
                level = 2;
                break;
            case CompanionType.Kingfisher:
                level = 2;
                break;
            case CompanionType.Bee:
                level = 2;
                break;
            case CompanionType.Peacock:
                level = 2;
                break;
            case CompanionType.Alpaca:
                level = 2;
                break;
            default:
                level = 0;
                break;
        }

        UpdateStarCount();
    }

    void Awake()
    {
        button.onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        CompanionManager.instance.AddCompanion(data.companionType);
        UIManager.instance.companionUIContainer.popup.SetDirty();
        UIManager.instance.companionUIContainer.popup.Close();
        UIManager.instance.companionHiredUi.OnCompanionHired(data);
        AudioPlayer.PlaySound(8);
        Perks.instance.RecalculateAllPerks();
        GrantAchievements.UpdateAchievementsProgressAndGrantIfFulfilled();
        UIManager.instance.menuButtons.menuBtns[3].CheckIfRedDotShouldShow();
    }
}
