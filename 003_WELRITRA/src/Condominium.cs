/*
 * Shows a condominium's upper floors, one room and several furniture sets. The floor counter
 * starts at 0, and each UpgradeFloor raises it and redraws. Furniture flags are set from outside
 * and take effect on the next UpdateVisuals. The room methods switch among the kitchen, TV room
 * and bathroom directly.
 */
using UnityEngine;

public class Condominium : MonoBehaviour
{
    public GameObject secondFloor;
    public GameObject thirdFloor;

    public GameObject kitchenRoom;
    public GameObject bathRoom;
    public GameObject tvRoom;

    public GameObject[] sofas;
    public GameObject[] paintings;
    public GameObject[] dressers;
    public GameObject[] plants;
    public GameObject[] carpets;

    public bool hasRoom;
    public bool hasSofas;
    public bool hasPaintings;
    public bool hasDressers;
    public bool hasPlants;
    public bool hasCarpets;

    int floor; //1 == 2nd floor, 2 == 3rd floor etc

    private void Start()
    {
        UpdateVisuals();
    }

    public void UpdateVisuals()
    {
        // Item i of each set belongs to floor i, so a set shows once its flag is on and then shows
        // floor+1 items. At floor 1 with hasSofas, sofas 0 and 1 show.
        for (int i = 0; i < sofas.Length; i++)
        {
            sofas[i].SetActive(hasSofas && i <= floor);
        }

        for (int i = 0; i < paintings.Length; i++)
        {
            paintings[i].SetActive(hasPaintings && i <= floor);
        }

        for (int i = 0; i < dressers.Length; i++)
        {
            dressers[i].SetActive(hasDressers && i <= floor);
        }

        for (int i = 0; i < plants.Length; i++)
        {
            plants[i].SetActive(hasPlants && i <= floor);
        }

        for (int i = 0; i < carpets.Length; i++)
        {
            carpets[i].SetActive(hasCarpets && i <= floor);
        }

        // Floor 2 shows both upper floors; higher values add nothing more here.
        secondFloor.SetActive(floor >= 1);
        thirdFloor.SetActive(floor >= 2);
    }

    public void UpgradeFloor()
    {
        floor++;
        UpdateVisuals();
    }

    public void GetKitchen()
    {
        // Each room method leaves exactly one of the three rooms active.
        kitchenRoom.SetActive(true);
        tvRoom.SetActive(false);
        bathRoom.SetActive(false);
        hasRoom = true;
    }

    public void GetTv()
    {
        kitchenRoom.SetActive(false);
        tvRoom.SetActive(true);
        bathRoom.SetActive(false);
        hasRoom = true;
    }

    public void GetBathroom()
    {
        kitchenRoom.SetActive(false);
        tvRoom.SetActive(false);
        bathRoom.SetActive(true);
        hasRoom = true;
    }
}
