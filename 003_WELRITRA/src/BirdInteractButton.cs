/*
 * One component type serves the four buttons around the giant bird nest, and birdBtnType picks
 * what a click does. Talk and Fly use the save flag hasTalkedToMotherBirdAfterHealingInjuredBird
 * in opposite ways: Start shows Talk only while the flag is false and Fly only once it is true.
 * The talk path sets that flag, shows the Fly button and hides itself. Customize and Kewi forward
 * to the colour panel and to building selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class BirdInteractButton : MonoBehaviour
{
    public enum BirdButtonType
    {
        Talk,
        Customize,
        Fly,
        Kewi
    }

    public BirdButtonType birdBtnType;
    public Button button;

    [Header("Reference to other buttons")]
    public BirdInteractButton talkButton;
    public BirdInteractButton flyButton;

    private void Reset()
    {
        button = GetComponent<Button>();
        // Needs siblings named exactly "BirdInteractButton (Talk)" and "BirdInteractButton (Fly)"
        // under the same parent.
        talkButton = transform.parent.Find("BirdInteractButton (Talk)").GetComponent<BirdInteractButton>();
        flyButton = transform.parent.Find("BirdInteractButton (Fly)").GetComponent<BirdInteractButton>();
    }

    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(ClickedBtn);

        // Customize and Kewi buttons keep whatever active state the scene gave them.
        if (birdBtnType == BirdButtonType.Talk)
        {
            gameObject.SetActive(!Game.current.hasTalkedToMotherBirdAfterHealingInjuredBird);
        }
        else if (birdBtnType == BirdButtonType.Fly) // our fly btn
        {
            gameObject.SetActive(Game.current.hasTalkedToMotherBirdAfterHealingInjuredBird);
        }
    }

    void ClickedBtn()
    {
        if (birdBtnType == BirdButtonType.Talk)
        {
            TalkToGiantBirdNest();
        }
        else if (birdBtnType == BirdButtonType.Customize)
        {
            // Toggles the colour panel for the nest's kewi skin.
            UIManager.instance.changeBirdColorPanelContainer.Toggle(Toolbox.instance.storyObjects.giantBirdNest.kewiSkin);
        }
        else if(birdBtnType == BirdButtonType.Fly)
        {
            Singleton<FlyingDove>.instance.Fly(true);
        }
        else if(birdBtnType == BirdButtonType.Kewi)
        {
            BuildingScript nestBs = Toolbox.instance.storyObjects.giantBirdNest.bs;
            // Skips selection while the nest has no building script.
            if (nestBs != null)
            {
                Toolbox.instance.buildingManager.SelectBuilding(nestBs);
            }
        }
    }

    void TalkToGiantBirdNest()
    {
        if(!Main.instance.gameData.hasKewis)
        {
            Dialog.instance.Display(LoadMessageStrings.GetKey("Coming soon."));
            return;
        }

        // Dialog ids are numeric: one line before the zoologist is rescued, another after the
        // rescue while the pelican is still unhealed.
        if (!Game.current.hasHealedInjuredPelican)
        {
            if (!Game.current.zoologistRescued)
            {
                Dialog.instance.Display(154); // zoologist quest not complete
            }
            else
            {
                Dialog.instance.Display(155); // zoologist quest complete but haven't healed pelican
            }
        }
        else
        {
            // Only the first talk after healing does anything; this button is hidden right after,
            // and later clicks from other Talk buttons are ignored.
            if (!Game.current.hasTalkedToMotherBirdAfterHealingInjuredBird)
            {
                Game.current.hasTalkedToMotherBirdAfterHealingInjuredBird = true;
                Dialog.instance.Display(156);

                // flyButton must be assigned on the Talk button for this swap to work.
                flyButton.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }
    }
}
