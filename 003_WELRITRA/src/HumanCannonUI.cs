/*
 * Lists every landing pad as a button for choosing where the selected human cannon aims. Open
 * remembers the cannon's building, sizes the button list to the pad count and hands each button
 * its pad and the cannon. Reopen repeats this for the remembered building, and building a new pad
 * triggers it while the panel is open.
 */
using TMPro;
using UnityEngine;

public class HumanCannonUI : MonoBehaviour
{
    public Transform btnGroup;
    public GameObject landingPadButtonPrefab;
    public GameObject noLandingPadWarningText;
    public TMP_Text countText;

    public bool isOpen => gameObject.activeSelf;

    public LandingPadButton[] buttons = new LandingPadButton[0];

    private BuildingScript bs;

    private void Start()
    {
        // Reopens when a pad is built while the panel is open on a cannon that still exists.
        // This needs bs from an earlier Open.
        BuildingManager.instance.onBuiltBuilding += pad =>
        {
            if (pad.data.buildingType == BuildingType.Landing_Pad && isOpen && bs != null)
            {
                Reopen();
            }
        };
    }

    // Called by infoPanel
    public void Open(BuildingScript bs)
    {
        this.bs = bs;

        gameObject.SetActive(true);

        // The warning shows only when no landing pads exist.
        noLandingPadWarningText.SetActive(Toolbox.instance.landingPadManager.landingPads.Count == 0);

        HumanCannon humanCannon = bs.GetComponent<HumanCannon>();
        int padCount = Toolbox.instance.landingPadManager.landingPads.Count;
        // Buttons are rebuilt only when their count differs from the pad count; otherwise the
        // existing ones are reused and reassigned.
        if (buttons.Length != padCount)
        {
            Toolbox.SetChildCount(btnGroup, padCount, landingPadButtonPrefab);
            buttons = btnGroup.GetComponentsInChildren<LandingPadButton>();
        }
        for(int i = 0; i < buttons.Length; ++i)
        {
            // Button i always shows pad i, in the manager's list order.
            buttons[i].landingPad = Toolbox.instance.landingPadManager.landingPads[i];
        }

        for (int i = 0; i < buttons.Length; ++i)
        {
            buttons[i].SetCurrentSelectedCannonAndUpdateButtonTextAndColors(humanCannon);
        }
    }

    public void Reopen()
    {
        Open(bs);
    }
    

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
