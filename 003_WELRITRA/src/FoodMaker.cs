using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using NaughtyAttributes;

public class FoodMaker : MonoBehaviour
{
    // Delegates
    public delegate void OnFoodChanged();
    public OnFoodChanged onFoodChanged = null;
    // Variables
    PlaceableObject placeableObject;
    public AudioClip moneySnd;
    public float duration = 30;
    public int maxFood = 3;
    int _food;
    public Mesh foodMesh;

    #region properties
    public int food
    {
        get
        {
            return _food;
        }
        set
        {
            _food = value;
            onFoodChanged?.Invoke();
        }
    }
    #endregion

    [Header("Debug - Read Only")]
    [ReadOnly]
    public int npcsComnigToTakeFood;
    [HideInInspector]
    public float elapsed;

    public int availableFood
    {
        get
        {
            return food - npcsComnigToTakeFood;
        }
    }

    #region get component stuff
    void Start()
    {
        placeableObject = GetComponent<PlaceableObject>();
        // The component disables itself unless the prop is a food maker, which stops Update from
        // producing food.
        enabled = placeableObject.interacionType == FurnitureInteractionType.Food;
    }

    // Update is called once per frame
    void Update()
    {
        // Production pauses at maxFood and keeps the partial timer; with duration 30 and maxFood
        // 3, a maker refills in 90 seconds.
        if (food < maxFood)
        {
            elapsed += Time.deltaTime;
            if (elapsed >= duration)
            {
                elapsed = 0;
                food++;
            }
        }
    }

    /// <summary>
    /// Called by NPC when NPC has reached the waiting spot in front of this food maker
    /// </summary>
    public void OnNpcReachedWaitingSpot()
    {
        // Both counters drop together so availableFood stays the same; the NPC reserved this item
        // on its way.
        food--;
        npcsComnigToTakeFood--;

        // for now instead of paying by table service, we just return a random amount of materials for service.
        int materialsEarned = Random.Range(10, 21);
        ObjectPool.createText("+" + materialsEarned + " <sprite name=Material>", placeableObject.standHereSpot.position);
        CafeManager.instance.GainMaterials(materialsEarned);
        AudioPlayer.PlaySound(moneySnd);

    }

    #endregion
}
