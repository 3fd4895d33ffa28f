/*
 * Holds the home scene's UI references through a static instance. It registers the dreamsand texts
 * used to fill the take-your-time panel's three slots, and it saves before returning to the game
 * scene.
 */
using UnityEngine;

public class HomeUI : MonoBehaviour
{
    public static HomeUI instance;
    public HomeShopUIContainer homeShopUIContainer;
    public OpenHomeShopButton statShopBtn, itemShopBtn;
    public TakeYourTimePanel takeYourTimePanel;

    void Awake()
    {
        instance = this;
        
        // take your time panel stuff
        this.takeYourTimePanel.SetArgProvider(0, () =>
        {
            // Slot 0 takes two args, the highlighted dreamsand name and the time per dreamsand,
            // built fresh each time the provider runs.
            return new string[]{"<wave><color=#aaffaa>" + Item.GetNameAndSprite(ItemType.Dreamsand) + "</color></wave>",
            "<color=green>" + Game.ConvertToString(Home.durationToGetOneDreamsand, true, false, -1) + "</color>"};
        });
        this.takeYourTimePanel.SetArgProvider(1, () =>
        {
            return new string[] { "<wave><color=#aaffaa>" + Item.GetNameAndSprite(ItemType.Dreamsand) + "</color></wave>"};
        });
        this.takeYourTimePanel.SetArgProvider(2, () =>
        {
            return new string[]{"<wave><color=#aaffaa>" + Item.GetNameAndSprite(ItemType.Dreamsand) + "</color></wave>"};
        });
    }

    public void ReturnToGameScene()
    {
        // Autosaves first, so state changed here is stored before the scene transition starts.
        SaveLoad.Autosave();
        CanvasGlobal.instance.TransitionToScene(Scenes.getGameScene());
    }

}
