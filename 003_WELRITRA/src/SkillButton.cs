/*
 * Shows one wizard skill's icon, level and autocast marker. The wizard panel assigns the skill
 * through SetSkill, and a click hands this button back to that panel's SelectSkill.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkillButton : MonoBehaviour
{
    public int index;
    public TMP_Text levelText;
    public Image image;
    public Image autocastDot;

    public WizardSkill skill;

    void Awake()
    {
        // The index is parsed from the GameObject's name, so naming the buttons sets their order.
        index = Toolbox.getIndex(name);
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    public void SetSkill(WizardSkill skill)
    {
        this.skill = skill;
        image.sprite = skill.icon;

        UpdateLevelTextAndAutocastDotVisibility();

        // Hidden skills deactivate the whole button, after its text and dot have already been
        // refreshed.
        gameObject.SetActive(!skill.isHidden);
    }

    public void UpdateLevelTextAndAutocastDotVisibility()
    {
        levelText.text = skill.level.ToString();
        // A maxed level is drawn in green, any other level in white.
        levelText.color = skill.isMaxed ? Color.green : Color.white;
        autocastDot.enabled = skill.autocast;
    }

    void ClickedBtn()
    {
        Singleton<WizardCanvas>.instance.wizardPanel.SelectSkill(this);
    }
}
