/*
 * Tab strip for the perk panel. Each of the first three buttons opens the panel on its perk type
 * and raises itself. The panel's onOpen event re-selects the tab whose index equals
 * perkPanel.panelType, so the PerkType values must line up with the button order. The third tab
 * shows only while the ninth menu button is active, and the whole strip only in the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTypeButtons : MonoBehaviour
{
    public Button[] btns;
    public PerkPanel perkPanel;
    float defaultBtnLocalPositionY;

    void Reset()
    {
        btns = GetComponentsInChildren<Button>();
    }
    private void OnEnable()
    {
        btns[2].gameObject.SetActive(UIManager.instance.menuButtons.menuBtns[8].gameObject.activeSelf);
    }
    private void Awake()
    {
        // The baseline y is captured before any selection moves a button. The selected button sits
        // 15 above it, and the others sit at it, tinted to 80%.
        defaultBtnLocalPositionY = btns[0].transform.localPosition.y;
        btns[0].onClick.AddListener(() => { perkPanel.Open(PerkType.Skills); Select(0); });
        btns[1].onClick.AddListener(() => { perkPanel.Open(PerkType.Passives); Select(1); });
        btns[2].onClick.AddListener(() => { perkPanel.Open(PerkType.Ascension); Select(2); });
        perkPanel.onOpen += UpdateUI;
        UpdateUI();
        gameObject.SetActive(Scenes.isGameScene);
    }

    void UpdateUI()
    {
        Select((int)perkPanel.panelType);
    }

    void Select(int btnIndex)
    {
        int i = 0;
        foreach (Button b in btns)
        {
            b.image.color = i == btnIndex ? Color.white : Color.white * 0.8f;
            b.transform.localPosition = new Vector3(b.transform.localPosition.x, i == btnIndex ? defaultBtnLocalPositionY + 15f : defaultBtnLocalPositionY, b.transform.localPosition.z);
            i++;
        }
    }
}
