/*
 * Runs a small idle prototype in which wood and water build up each frame and are shown as totals
 * with their rates. Buying a water tank raises the water rate and shows the next hidden tank
 * object. Start hides all the child objects of the tank, dock, house and plant groups.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SeaCottage : MonoBehaviour
{
    public Transform waterTanks;
    public Transform docks;
    public Transform houses;
    public Transform plants;
    public Transform seaCrops;



    public GameObject tallTower;
    public GameObject crane;
    public GameObject house0;
    public GameObject house1;
    public GameObject house2;

    public float wood;
    /// <summary>
    /// Wood gains this amount twice per frame in Update, so it grows by 2 per second.
    /// </summary>
    public float woodPerSec { get { return 1; } }
    public float water;
    /// <summary>
    /// Water flows at one unit per second per tank bought, so it stays at 0 until the first
    /// purchase.
    /// </summary>
    public float waterPerSec { get { return tankLevel; } }
    public int people;

    public TextMeshProUGUI woodText;
    public TextMeshProUGUI peopleText;
    public TextMeshProUGUI waterText;

    public Button waterTankButton;
    void Start()
    {
        QualitySettings.shadowDistance = 200;
        waterTankButton.onClick.AddListener(BuyTank);
        Deactivate(waterTanks);
        Deactivate(docks);
        Deactivate(houses);
        Deactivate(plants);
    }

    public int tankLevel = 0;

    void Update()
    {
        wood += woodPerSec * Time.deltaTime;
        water += waterPerSec * Time.deltaTime;
        wood += woodPerSec * Time.deltaTime;

        woodText.text = wood.ToString("F0") + "\n" + woodPerSec.ToString("F0");
        waterText.text = water.ToString("F0") + "\n" + waterPerSec.ToString("F0");
        peopleText.text = people.ToString("F0");
    }

    private void BuyTank()
    {
        // The cost rises by 10 per level: 10 at level 0 and 30 at level 2. Wood is only compared
        // to it.
        int cost = (10 * (tankLevel + 1));
        if (wood >= cost)
        {
            tankLevel += 1;
            Activate(waterTanks);
        }
    }

    /// <summary>
    /// Shows only the first inactive child and stops there. When every child is already active it
    /// does nothing.
    /// </summary>
    private void Activate(Transform waterTanks)
    {
        foreach (Transform child in waterTanks)
        {
            if (!child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(true);
                return;
            }
        }
    }

    private void Deactivate(Transform waterTanks)
    {
        foreach (Transform child in waterTanks)
        {
            child.gameObject.SetActive(false);
        }
    }
}
