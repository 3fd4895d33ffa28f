/*
 * Offers rewarded video ads that fully refill the player's hunger or thirst. Start hides the
 * button unless ads can run, and reads which stat it serves from the object's name. A click opens
 * a confirmation popup whose first button starts a rewarded ad break through CrazyAds. The
 * matching success or error callback then sets that stat to 100 and shows a result popup.
 */
using CrazyGames;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class AdButton : MonoBehaviour {

    private int index;
    
    /// <summary>
    /// True only in a WebGL build when the game data has not disabled ads.
    /// </summary>
    public static bool CanShowAds => Game.isWebGL() && !Main.instance.gameData.disableAds;

    private void Start()
    {
        if (!CanShowAds)
        {
            gameObject.SetActive(false);
        }
        
        // Toolbox.getIndex turns the object's name into the index that ClickedButton switches on:
        // 0 for hunger, 1 for thirst; any other value opens no popup.
        index = Toolbox.getIndex(name);
        GetComponent<Button>().onClick.AddListener(() => ClickedButton());
    }

    [Button]
    void TestAds()
    {
        CrazyAds.Instance.beginAdBreakRewarded(successCallback0, errorCallback0);
    }
    
    void ClickedButton()
    {
        if (CrazyAds.Instance == null)
        {
            Debug.LogError("Null");
        }
        if (index == 0) {
            PopupBox.instance.OpenPopup("Strange, it seems you can daze yourself with an ad to fully restore hunger.","Watch Ad?", "Okay", "No");
            PopupBox.instance.button0.onClick.AddListener(() => CrazyAds.Instance.beginAdBreakRewarded(successCallback0, errorCallback0));
        }
        else if (index == 1) {
            PopupBox.instance.OpenPopup("Unusual, it seems you can watch an imaginary ad to fully quench your thirst.","Watch Ad?", "Okay", "No");
            PopupBox.instance.button0.onClick.AddListener(() => CrazyAds.Instance.beginAdBreakRewarded(successCallback1, errorCallback1));
        }
    }

    void successCallback0()
    {
        Toolbox.instance.player.character.hunger = 100;
        PopupBox.instance.OpenPopup( "The ad was so filling that you no longer feel hungry.");
    }
    void successCallback1()
    {
        Toolbox.instance.player.character.thirst = 100;
        PopupBox.instance.OpenPopup( "The ad was so motivational that you no longer feel thirsty.");
    }
    /// <summary>
    /// Both error callbacks still set the stat to 100, so the player gets the same refill whether
    /// or not the ad plays; only the popup text differs.
    /// </summary>
    void errorCallback0()
    {
        Toolbox.instance.player.character.hunger = 100;
        PopupBox.instance.OpenPopup("Oops, the ad could not be displayed.\nYou feel disappointed until you realise your hunger has been fully restored anyway.", "Error");
    }
    void errorCallback1()
    {
        Toolbox.instance.player.character.thirst = 100;
        PopupBox.instance.OpenPopup("Oops, the ad could not be displayed.\nYou feel disappointed until you realise your thirst has been fully restored anyway.", "Error");
    }
    
}
