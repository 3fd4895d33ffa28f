using TMPro;
using UnityEngine;
using UnityEngine.UI;



public class Boatyard : MonoBehaviour
{
    public delegate void OnBuyBoat();

    /// <summary>
    /// Indexed the same as Game.current.boatsOwned and each button's index.
    /// </summary>
    public BoatData[] datas;
    public Button closeButton;
    public Button transparentBg;
    public Button buyBoatButton, instaBuyBoatButton, unbuyBoatButton;
    public TextMeshProUGUI boatNameText, descText;
    public Transform boatButtonGroup;
    public RectTransform selectionGlow;
    
    [Header("Decorative Boats")]
    public GameObject decorativeBoatsText;
    public GameObject decorativeBoatBtnGroup;

    DisplayCosts displayCosts;
    BoatButton[] boatButtons;
    TextMeshProUGUI costText;
    BoatData selectedBoatData;
    int selectedBoatButtonIndex;
    BoatButton selectedBoatButton;
    public OnBuyBoat onBuyBoat;

    public bool isOpen { get { return gameObject.activeSelf; } }

    public void Initialize()
    {
        decorativeBoatsText.SetActive(Main.instance.gameData.hasDecorativeBoats);
        decorativeBoatBtnGroup.SetActive(Main.instance.gameData.hasDecorativeBoats);

        closeButton.onClick.AddListener(() => { Close(); });
        transparentBg.onClick.AddListener(() => { Close(); });
        buyBoatButton.onClick.AddListener(() => { ClickedBuyBoatBtn(); });
        instaBuyBoatButton.onClick.AddListener(() => { BuyBoat(); }); //developer mode only
        unbuyBoatButton.onClick.AddListener(() => { UnbuyBoat(); }); //developer mode only
        buyBoatButton.gameObject.SetActive(false);
        instaBuyBoatButton.gameObject.SetActive(false);
        unbuyBoatButton.gameObject.SetActive(false);

        //Set references
        costText = buyBoatButton.GetComponentInChildren<TextMeshProUGUI>(true);
        displayCosts = GetComponent<DisplayCosts>();

        //Init buttons
        boatButtons = boatButtonGroup.GetComponentsInChildren<BoatButton>(true);
        foreach (var bb in boatButtons)
        {
            bb.Initialize();
        }
    }

    void ClickedBuyBoatBtn()
    {
        // The one button selects an owned boat and builds one that is not owned.
        if(HasBoat(selectedBoatButtonIndex))
        {
            //use boat
            UseBoat();
            
        } else
        {
            //buy boat
            TryToBuyBoat();
        }
    }

    void UseBoat()
    {
        Game.current.currentBoatIndex = selectedBoatButtonIndex;
        UpdateButtonColors();
        PlayerBoat.instance.UpdateBoatVisualMesh();
    }
    
    //Highlights the image and outputs the text in description
    public void SelectBoat(BoatButton bb)
    {
        selectedBoatButton = bb;
        selectedBoatButtonIndex = bb.index;
        selectedBoatData = datas[bb.index];
        boatNameText.text = selectedBoatData.boatName;
        if (selectedBoatData.isEngine)
        {
            // Engine boats show speed as a percent and range before the description.
            descText.text = string.Format("{0}: {1}%\n{2}: {3}\n{4}", LoadGeneralStrings.GetKey("Speed"), selectedBoatData.speed, LoadStatStrings.GetKey("Range"), selectedBoatData.range, selectedBoatData.description);
        }
        else
        {
            descText.text = selectedBoatData.description;
        }

        //Reset completed checkmarks
         displayCosts.UpdateCostsUI(selectedBoatData.costDatas);
            // Display checkmark as completed (purple circuit & yellow circle)
            if (HasBoat(selectedBoatButtonIndex))
            {
                costText.text = LoadBuildingStrings.GetKey("Select"); //Like buy but for boats for now
                displayCosts.SetCostsCompleted();
            }
            else
            {
                costText.text = LoadGeneralStrings.GetKey("Build"); //We dont own this one, so buy it
            }

        //Highlight it
        selectionGlow.transform.position = selectedBoatButton.transform.position;
        // Glow is sized 16% larger than the button so it shows around its edge.
        selectionGlow.sizeDelta = selectedBoatButton.rectTransform.sizeDelta * 1.16f;

        buyBoatButton.gameObject.SetActive(true);
        instaBuyBoatButton.gameObject.SetActive(Game.current.developerMode);
        unbuyBoatButton.gameObject.SetActive(Game.current.developerMode);
    }

    //Sees if we can afford the boat so we buy it and assign it to be used
    void TryToBuyBoat()
    {
        //do not buy again if you already have it this boat
        if (HasBoat(selectedBoatButtonIndex))
        {
             MessageScript.instance.DisplayMessageWithKey(key: "You already have this boat");
            return;
        }

        bool isOnlyAvailableOnFullVersion = selectedBoatButton.isOnlyAvailableOnFullVersion;
        if (isOnlyAvailableOnFullVersion)
        {
            MessageScript.instance.displayMessageDirectly("You tried to build the boat but it is only available in the paid version.");
            return;
        }
        
        bool isDecorativeLocked = selectedBoatButton.isDecorativeLocked;
        if (isDecorativeLocked)
        {
            return;
        }

        int index = selectedBoatButtonIndex;
        int previousBoatIndex = index - 1;
        // An engine boat needs the boat just before it in datas owned first; index 0 never does.
        if (index> 0 && datas[index].isEngine)
        {
            // check if you need to have a previous boat owned
            if (Game.current.boatsOwned[previousBoatIndex] <= 0)
            {
                MessageScript.instance.DisplayMessageWithKey(key: "Build the previous boat to build this one.");
                return;
            }
        }

        //Now check if u can actually afford it
        if (Inventory.instance.CheckIfEnoughItems(selectedBoatData.costDatas))
        {
            BuyBoat();
        }
    }

    public bool HasBoat(int index) => Game.current.boatsOwned[index] > 0;
    [NaughtyAttributes.Button]
    void CheatBuyFirstBoat() {
        selectedBoatButtonIndex = 0;
        BuyBoat();
    }
    
    void BuyBoat() {
        // Counts rather than flags, so ownership is any value above 0.
        Game.current.boatsOwned[selectedBoatButtonIndex]++;
        Game.current.currentBoatIndex = selectedBoatButtonIndex;
        UpdateButtonColors();
        ReselectBoat();
        onBuyBoat?.Invoke();
        PlayerBoat.instance.UpdateBoatVisualMesh();
    }

    void UnbuyBoat()
    {
        // The count can go below 0 with repeated unbuys; HasBoat still treats that as not owned.
        Game.current.boatsOwned[selectedBoatButtonIndex]--;

        //Only do this if you current current one owned now
        if (Game.current.boatsOwned[selectedBoatButtonIndex] <= 0)
        {
            Game.current.currentBoatIndex = PlayerBoat.instance.GetHighestEngineBoatIndexOwned(); //get highest boat purely for visualisation purposes, for appearance mods purposes
        }
        UpdateButtonColors();
        ReselectBoat();
    }

    //Reselect boat to trigger adjustments
    void ReselectBoat()
    {
        if (selectedBoatButton != null)
        {
            SelectBoat(selectedBoatButton);
        }
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        UpdateButtonColors();
    }

    void UpdateButtonColors()
    {
        foreach (var button in boatButtons)
        {
            // Highlights the boat in use and ticks every owned one.
            button.SetColor(button.index == Game.current.currentBoatIndex);
            button.SetTickActiveSelf(HasBoat(button.index));
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Toolbox.instance.player.character.StopInteracting();
    }

    public BoatData GetBoatData(int index)
    {
        return datas[index];
    }

    //Fort the purposes of yall jide village only given by how many visible boats you have owned
    public int GetVisualBoatsOwnedCount()
    {
        int count = 0;
        for (int i = 0; i < datas.Length; i++)
        {
            var boatData = datas[i];
            var hasBoat = Game.current.boatsOwned[i] > 0;
            if (hasBoat && !boatData.isEngine)
            {
                count++;
            }
        }

        return count;
    }
}
