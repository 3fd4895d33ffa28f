/*
 * Panel whose open state is just its GameObject's active flag. While it is active, each frame it
 * shows the trader-arriving group only when no trader boat is docked, and fills the bar from the
 * boat manager's elapsed time and interval.
 */
using UnityEngine;

public class LighthousePanel : MonoBehaviour
{
    public BarScript bar;
    public GameObject traderArrivingGroup;
    private SummonTraderInstantlyButton[] instantTradeBtns = new SummonTraderInstantlyButton[0];
            

    public bool isOpen
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    private void Awake()
    {
        instantTradeBtns = GetComponentsInChildren<SummonTraderInstantlyButton>(true);
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
    
    private void Update()
    {
        traderArrivingGroup.SetActive(!Toolbox.instance.boatManager.isTraderBoatCurrentlyDocked);

        if(traderArrivingGroup.activeSelf)
        {
            bar.setValues(Toolbox.instance.boatManager.traderBoatElapsed, Toolbox.instance.boatManager.finalTraderBoatInterval);
        }
    }
    
}
