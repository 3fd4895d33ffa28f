/*
 * Singleton cafe state: holds materials and a 16-slot food array behind properties that fire
 * change events, spawns customers up to a comfort-based target, and recomputes comfort every
 * frame. Comfort also sets materialsPerMin, which is paid into materials after each 60 seconds of
 * accumulated frame time. Other scripts reach it through the static instance set in Awake, and it
 * reads placed furniture from PlaceObjects.instance.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class CafeManager : MonoBehaviour
{
    public static CafeManager instance;

    // Delegates
    public delegate void OnMaterialsChanged();
    public OnMaterialsChanged onMaterialsChanged = null;
    public delegate void OnFoodChanged();
    public OnFoodChanged onFoodChanged = null;


    // Variables
    int _materials;
    [Header("Game Design")]
    [Tooltip("If true, we only apply the comfort of the strongest/best furniture in each category. So player can't stack multiple benches to get multiple comforts.")]
    public bool limitComfortGainToHighestPerFurnitureCategory = true;
    public string comfortStr = "Comfort";

    [Header("NPC")]
    [Tooltip("Every X comfort, 1 customer arrives.")]
    public int comfortPerPerson = 50;

    public Transform cafeWaitingSpot;

    [Header("Debug")]
    public int npcsComnigToTakeFood;

    #region properties
    public int materials
    {
        get
        {
            return _materials;
        }
        set
        {
            _materials = value;
            // Every assignment, including += and -=, fires onMaterialsChanged, even when the value
            // is unchanged.
            onMaterialsChanged?.Invoke();
        }
    }

    /// <summary>
    /// WARNING: Always use this property when setting food. DON'T assign the field '_food' directly. That won't invoke event hooked to onFoodChanged.
    /// </summary>
    public int[] food
    {
        get
        {
            return _food;
        }
        set
        {
            // Only replacing the whole array fires onFoodChanged; changing an element such as
            // food[i]++ goes through the getter and fires nothing.
            _food = value;
            onFoodChanged?.Invoke();
        }
    }
    int[] _food = new int[16];

    public int totalFood
    {
        get
        {
            int total = 0;
            for (int i = 0; i < food.Length; i++)
            {
                total += food[i];
            }
            return total;
        }
    }

    public int firstAvailableFoodIndex
    {
        get
        {
            for (int i = 0; i < food.Length; i++)
            {
                if (food[i] > 0)
                {
                    return i;
                }
            }
            // Also returns 0 when every slot is empty, so a caller cannot tell food in slot 0 from
            // no food at all.
            return 0;
        }
    }

    #endregion

    #region Debug
    [ReadOnly]
    public int TotalFood, NpcsComnigToTakeFood, AvailableFood;
    #endregion

    public int availableFood
    {
        get
        {
            // Uses the debug field npcsComnigToTakeFood, not the FoodMaker counts, and goes
            // negative when that field exceeds the total.
            return totalFood - npcsComnigToTakeFood;
        }
    }

    #region read only
    [ReadOnly]
    public int comfort;
    [ReadOnly]
    public int materialsPerMin;
    #endregion

    #region debug
    [ReadOnly]
    public float comfortElapsedDuration;
    #endregion

    public List<CafeNPC> npcs;
    public int peopleCount
    {
        get
        {
            return npcs.Count;
        }
    }
    public CafeNPC cafeNpcPrefab;

    void Awake()
    {
        instance = this;

        // Get the cafe waiting spot from the scene if it isn't assigned
        if (cafeWaitingSpot == null)
        {
            GameObject objGroup = GameObject.Find("CafeObjGroup");
            if (objGroup)
            {
                cafeWaitingSpot = objGroup.transform;
            }
        }

    }

    void Start()
    {
        if (materials < 10)
        {
            // Fires onMaterialsChanged; with the field's default of 0, this gives 1000 starting
            // materials unless 10 or more was set earlier.
            materials = 1000;
        }
    }

    public void GainMaterials(int materials)
    {
        // Adds to Game.current's materials, not to this component's materials property.
        Game.current.materials += materials;
    }

    public int GetPropCount(int propType)
    {
        int totalProp = 0;
        foreach (var item in PlaceObjects.instance.placeableObjects)
        {
            if (item.type == propType)
            {
                totalProp++;
            }
        }
        return totalProp;
    }

    void Update()
    {
        // Integer division plus one: comfort 120 at 50 per person gives 3, and zero comfort still
        // allows 1.
        int totalPeopleWeCanHave = (comfort / comfortPerPerson) + 1;

        // Do we have less people on the map than supposed?
        bool hasLessPeople = peopleCount < totalPeopleWeCanHave;
        if (hasLessPeople)
        {
            // At most one NPC spawns per frame, and this method never removes any.
            npcs.Add(Instantiate(cafeNpcPrefab));
        }

        RecalculateComfort();

        #region coins from comfort level
        comfortElapsedDuration += Time.deltaTime;
        if (comfortElapsedDuration >= 60)
        {
            // Time past 60 seconds is dropped, so payouts lag slightly behind real time.
            comfortElapsedDuration = 0;
            materials += materialsPerMin;
        }
        #endregion

        // Mirrors computed values into the ReadOnly debug fields so they show in the Inspector.
        TotalFood = totalFood;
        NpcsComnigToTakeFood = npcsComnigToTakeFood;
        AvailableFood = availableFood;
    }

    public void RecalculateComfort()
    {
        comfort = 0;

        if (limitComfortGainToHighestPerFurnitureCategory)
        {
            // Sum it up. For each category, we want to find the highest comfort only, as stacking isn't intended.
            for (int i = 0; i < PropButtonManager.instance.propBtnGroupArray.Length; i++)
            {
                PropButtonGroup group = PropButtonManager.instance.propBtnGroupArray[i];

                int highestComfort = 0;

                foreach (var item in PlaceObjects.instance.placeableObjects)
                {
                    // Starting at 0 means negative comforts never count in this mode; benches of
                    // 10 and 30 plus a table of 20 add 50 here, against 60 in the summing branch.
                    if (item.category == group.furnitureCategory && item.comfort > highestComfort)
                    {
                        highestComfort = item.comfort;
                    }
                }

                comfort += highestComfort;
            }
        }
        else
        {
            // Sum up the comfort of every placed furniture.
            foreach (var item in PlaceObjects.instance.placeableObjects)
            {
                comfort += item.comfort;
            }
        }

        // Pays one material per minute for each comfort point.
        materialsPerMin = comfort;
    }

    #region crop manager
    public static int getIndex(string objectName)
    {
        int index = 0;
        // Each window ends one character before the last. For "Prop (7)" the three- and
        // two-character tries read " (7" and "(7", both fail, and the one-character try reads 7.
        // Names under four characters throw.
        string assumingThreeDigits = objectName.Substring(objectName.Length - 4, 3);
        string assumingTwoDigits = objectName.Substring(objectName.Length - 3, 2);
        string assumingOneDigits = objectName.Substring(objectName.Length - 2, 1);
        if (int.TryParse(assumingThreeDigits, out index))
        {
        }
        else if (int.TryParse(assumingTwoDigits, out index))
        {
        }
        else
        {
            // A failed TryParse leaves index at 0, so names without digits in these positions
            // return 0.
            int.TryParse(assumingOneDigits, out index);
        }
        return index;
    }
    #endregion
}
