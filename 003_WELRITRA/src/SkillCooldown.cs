/*
 * Drives one slot of the skill bar. It shows a perk's icon, a fill overlay for the remaining
 * cooldown with whole seconds, an autocast marker and a tooltip listing cooldown, MP cost and a
 * not-enough-MP note. SkillCooldownManager assigns a perk with Initialize or hides the slot with
 * ShowEmptySlot, then calls ManualUpdate every frame. The Button's click tries to cast, and a
 * right click toggles autocast and records the choice in the save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.EventSystems;
using WELRITRA;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization;

public class SkillCooldown : MonoBehaviour, IPointerClickHandler
{
    public Image icon;
    public Image blackFill;
    public TMP_Text text;
    public GameObject autocastText;
    public PopupScript popupScript;
    public Button button;
    public Perk skill;
    public Material greyScaleMaterial;

    private string notEnoughManaString = "";

    void Reset()
    {
        // Editor-time wiring: takes the first TMP_Text in the children and the first Image under
        // the second child.
        text = GetComponentInChildren<TMP_Text>(); 
        blackFill = transform.GetChild(1).GetComponentInChildren<Image>();
    }

    void Start()
    {
        button.onClick.AddListener(ClickedBtn);
        // Runs once right away so the cached strings exist before the first ManualUpdate, and
        // OnDestroy removes the handler from the static event.
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
        OnLocaleChanged();
    }
    private void OnDestroy()
    {
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
    }
    void OnLocaleChanged(Locale locale = null)
    {
        popupScript.body3 = "<sprite name=MouseRightClick0> " + LoadGeneralStrings.GetKey("Toggle autocast");
        notEnoughManaString = String.Format(LoadMessageStrings.GetKey("Not enough {0}"), "<color=#00ffff>" + LoadGeneralStrings.GetKey("MP") + "</color>");
    }
    public void Initialize(Perk skill) {
        this.skill = skill;
        icon.sprite = skill.icon;
        gameObject.SetActive(true);
        popupScript.title = skill.name;
    }

    public void ShowEmptySlot() {
        skill = null;
        gameObject.SetActive(false);
    }

    public void ManualUpdate()
    {
        if (skill != null && skill.baseLevel > 0)
        {
            if (skill.currentCooldown > 0)
            {
                // With 3.2 s left of an 8 s cooldown, the fill is 0.4 and the text reads "4".
                blackFill.fillAmount = skill.currentCooldown / skill.cooldown;
                text.text = Mathf.CeilToInt(skill.currentCooldown).ToString() ?? "";
                popupScript.body = LoadGeneralStrings.GetKey("Cooldown") + ": " + text.text + "s";
            }
            else
            {
                blackFill.fillAmount = 0;
                text.text = "";
                popupScript.body = "";
            }

            if (skill.mpCost > 0)
            {
                // A newline is added only when a cooldown line is already in the body.
                string spacing = popupScript.body == "" ? "":"\n";
                popupScript.body += spacing + "<color=#00ffff>-" + Game.ConvertToString(skill.mpCost) + " " + LoadGeneralStrings.GetKey("MP") + "</color>";
            }
        }

        // This runs even for an empty slot, where the marker is hidden.
        autocastText.gameObject.SetActive(skill != null && skill.autocast);
        HandleGreyscaleIcon();
    }

    private void HandleGreyscaleIcon()
    {
        bool isUsable = true;
        // An empty or unlearned slot counts as usable, so its icon stays in colour.
        if (skill != null && skill.baseLevel > 0)
        {
            isUsable = Turtle.instance.mpBar.currValue >= skill.mpCost;
        }
        icon.material = isUsable ? null : greyScaleMaterial;
        popupScript.body2 = isUsable ? "" : notEnoughManaString;
    }

    void ClickedBtn()
    {
        // Only perks flagged canBeAutocast react to the click.
        if (skill.canBeAutocast)
        {
            skill.TryToCast(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            {
                skill.autocast = !skill.autocast;
                if (skill.autocast)
                {
                    // The save lists skills whose autocast is off, so turning it on removes the id
                    // and turning it off adds it.
                    Game.current.skillsWithAutocastDisabled.Remove(skill.id);
                }
                else
                {
                    Game.current.skillsWithAutocastDisabled.Add(skill.id);
                }
            }
        }
    }
}
