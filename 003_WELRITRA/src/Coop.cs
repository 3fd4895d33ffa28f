/*
 * Keeps a coop's animals and eggs in line with its building, rerunning whenever resource amounts
 * change. For chickens it spawns or removes chickens through the chicken manager until the animal
 * count matches currConsumables[1], then hides the eggs. For dogs it shows one egg mesh per stored
 * resource.
 */
using UnityEngine;

public class Coop : MonoBehaviour {

    public BuildingScript bs;
    public GameObject[] eggs;
    
    private void Reset () {
        bs = GetComponent<BuildingScript>();
    }

    void Start () {
        this.enabled = !bs.isGhost;
        bs.onResourcesAmountChanged += UpdateChicks;
        if (!bs.isGhost) UpdateChicks();
    }

    void UpdateChicks () {
        if (bs.coopAnimal == ItemType.Chicken) {
            int count1 = bs.currConsumables[1];
            int count2 = bs.animalCount;
            if (count2 < count1) {
                int needToSpawn = count1 - count2;
                for (int i = 0; i < needToSpawn; i++) {
                    Toolbox.instance.chickenManager.SpawnChickenRpc(bs.index, (int)ItemType.Chicken);
                }
            } else if (count2 > count1) {
                // Removes animalCount minus count1 animals, taken from the front of the list. With
                // 5 animals and a target of 2, it removes animals[2], [1] and [0].
                for (int i = bs.animalCount-1-count1; i >= 0; i--) {
                    Toolbox.instance.chickenManager.RemoveChickenRpc(bs.animals[i].index);
                }
            }

            // no eggs at first
            for (int i = 0; i < eggs.Length; i++) {
                eggs[i].gameObject.SetActive(false);
            }
        }
        else if (bs.coopAnimal == ItemType.Golden_Retriever_Dog && bs.currResources.Length > 0) {
            for (int i = 0; i < eggs.Length; i++) {
                eggs[i].gameObject.SetActive(i < bs.currResources[0]);
            }
        }
    }
}
