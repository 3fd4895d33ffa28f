using UnityEngine;

public class BoatUIManager : UIManagerBase
{
    /// <summary>
    /// Only used by the roguelike expedition.
    /// </summary>
    public UIContainer<RogueMapUI> rogueMapUiContainer; // For roguelike expedition
    public UIContainer<FishingMinigameUI> fishingMinigameUiContainer;
    public RogueShopPanel rogueShopPanel;
    public SelectDestinationPanel selectDestinationPanel;
    public GameObject clearedPanel;

    public GameObject settlerIcon;

    public TMPro.TMP_Text settlerCountText;

    [Header("Characters Panel")]
    [NaughtyAttributes.ReadOnly]
    public CharactersPanel charactersPanel;
    public CharactersPanel charactersPanelPrefab;
    public Transform charactersPanelContainer;
    public CharPanel charPanelPrefab;
    public Transform charPanelContainer;

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so the count follows settlers as they join or leave without any
        // event wiring.
        settlerCountText.text = Boathouse.instance.characterManager.characters.Count.ToString();
        // The settler icon shows only while a roguelike expedition is running.
        settlerIcon.SetActive(Game.current.isRunningRoguelikeExpedition);
    }

    /// <param name="isAssigningSettler">Is assigning a Character to something (e.g. worker to the current building). Should only ever be from RightPanel's 'CharOptions' btn, 'fireButton', 'woundedButton'</param>
    public void ToggleCharactersPanel(bool isAssigningSettler)
    {
        // The panel is created lazily on first use and then reused. A fresh instance always falls
        // through to open, never to close.
        if (charactersPanel == null) // no 'CharactersPanel' created, make a new one!
        {
            charactersPanel = Instantiate(charactersPanelPrefab, charactersPanelContainer);
        }
        else if (charactersPanel.isOpen)
        {
            // A second press on an open panel closes it and skips the open call below.
            charactersPanel.close();
            return;
        }
        charactersPanel.open(isAssigningSettler);
    }

    public void ToggleCanvasUI(bool isCanvasEnabled)
    {
        // Enables or disables the cafe canvas together with this manager's canvas so the two never
        // disagree.
        Boathouse.instance.cafeCanvas.canvas.enabled = this.canvas.enabled = isCanvasEnabled;
    }
}
