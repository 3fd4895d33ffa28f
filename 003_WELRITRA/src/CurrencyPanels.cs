/*
 * Shows the currency panels, with an expand button that widens the bar and reveals extra currency
 * panels when more currencies can be shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyPanels : MonoBehaviour
{
    public ItemPanel darkMatterPanel;
    public ItemPanel coralPanel;
    public Button expandBtn;

    public RectTransform rectTransform;

    public GridLayoutGroup gridLayoutGroup;

    public GameObject[] currencyPanelsToToggle;

    // Start is called before the first frame update
    void Start()
    {
        // The coral panel is visible in the demo or when extra currencies cannot be shown; the
        // expand button appears only when they can.
        coralPanel.gameObject.SetActive(Main.instance.gameData.isDemo || !Main.instance.gameData.canShowMoreCurrencies);
        expandBtn.onClick.AddListener(TogglePanels);
        expandBtn.gameObject.SetActive(Main.instance.gameData.canShowMoreCurrencies);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void TogglePanels()
    {
        Game.current.showMoreCurrencies = !Game.current.showMoreCurrencies;

        rectTransform.sizeDelta = new Vector2(Game.current.showMoreCurrencies ? 396 : 200, rectTransform.sizeDelta.y);

        // Each toggle turns the button half a turn, so it alternates between two facings.
        expandBtn.transform.Rotate(new Vector3(0, 0, 180));

        foreach (var currencyPanel in currencyPanelsToToggle)
        {
            currencyPanel.SetActive(Game.current.showMoreCurrencies);
        }
    }
}
