/*
 * Shows ingredient and meal meshes on a cooking building so they follow its stock. Start collects
 * the child item boxes, hides every ingredient mesh, subscribes UpdateMealMeshes to the building's
 * recipe-change event and runs it once; for ghost buildings it then turns off per-frame updates
 * and hides the meals. Each frame, Update walks the building's consumed item types and shows as
 * many meshes of the matching group as the stored amount allows, then does the same for finished
 * meals. UpdateMealMeshes re-skins the item boxes and dishes for the recipe's first output and
 * hides the ingredients again.
 */
using UnityEngine;

// This class is for all the meshes for cooking/dish
public class Cookhouse : MonoBehaviour {
    
    public BuildingScript bs;
    public Transform customerStandHere;

    public GameObject[] vegetables;
    public GameObject[] fishes;
    public GameObject[] herbs;
    public GameObject[] Bacons;
    public GameObject[] Eggs;

    /// <summary>
    /// Each dish filter gets the mesh of the recipe's first output whenever the recipe changes.
    /// </summary>
    public MeshFilter[] dishes;
    public GameObject meat;
    public GameObject[] meals;

    public GameObject[] waters;
    public GameObject[] charcoals;
    public GameObject[] Flours;
    public GameObject[] Sugars;
    public GameObject[] Wheats;
    public GameObject[] Berrys;
    public GameObject[] Corns;
    public GameObject[] Salmons;
    public GameObject[] Dried_Seaweeds;
    public GameObject[] Oil_Extracts;
    public GameObject[] Glass;

    [Header("Meshes")]
    public ItemBox[] itemBoxes;
    
    void Start () {
        itemBoxes = this.GetComponentsInChildren<ItemBox>();

        // For ghosts, whose Update is turned off below, this leaves all ingredient meshes hidden,
        // because Update never runs to show them.
        HideFoods();
        bs.onRecipeChanged += UpdateMealMeshes;
        UpdateMealMeshes();

        if (bs.isGhost) {
            this.enabled = false;
            for (int i = 0; i < meals.Length; i++) {
                meals[i].SetActive(false);
            }           
        }            
    }

    // Update is called once per frame
    void Update () {
        // i is the position in resourcesConsumed and indexes currConsumables in step with it, so
        // the two arrays must line up. i advances for every entry, whether or not it matched a
        // group.
        int i = 0;
        // If an item type appears twice in resourcesConsumed, its meshes are set twice in the same
        // frame and the later entry's count decides what shows.
        foreach (ItemType fromConsumable in bs.resourcesConsumed) {
            if (fromConsumable == ItemType.Vegetable) {
                for (int j = 0; j < vegetables.Length; j++) {
                    // Mesh j shows while the stored count is above j. A count of 2 shows meshes 0
                    // and 1, and a count at or above the array length shows them all.
                    vegetables[j].SetActive(bs.currConsumables[i] > j);
                }               
            }
            if (fromConsumable == ItemType.Water) {
                for (int j = 0; j < waters.Length; j++) {
                    waters[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Fish) {
                for (int j = 0; j < fishes.Length; j++) {
                    fishes[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Meat) {
                // Meat has a single mesh, shown whenever any is stored.
                meat.SetActive(bs.currConsumables[i] > 0);
            }
            if (fromConsumable == ItemType.Charcoal) {
                for (int j = 0; j < charcoals.Length; j++) {
                    // Each charcoal mesh stands for two units. With a count of 3 and three meshes,
                    // j=0 (3>0) and j=1 (3>2) show while j=2 (3>4) stays hidden.
                    charcoals[j].SetActive(bs.currConsumables[i] > j*2);
                }
            }
            if (fromConsumable == ItemType.Herbs) {
                for (int j = 0; j < herbs.Length; j++) {
                    // Herbs use the same two-units-per-mesh threshold as charcoal.
                    herbs[j].SetActive(bs.currConsumables[i] > j*2);
                }
            }
            if (fromConsumable == ItemType.Bacon) {
                for (int j = 0; j < Bacons.Length; j++) {
                    Bacons[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Egg) {
                for (int j = 0; j < Eggs.Length; j++) {
                    Eggs[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Flour) {
                for (int j = 0; j < Flours.Length; j++) {
                    Flours[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Sugar) {
                for (int j = 0; j < Sugars.Length; j++) {
                    Sugars[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Wheat) {
                for (int j = 0; j < Wheats.Length; j++) {
                    Wheats[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Berry) {
                for (int j = 0; j < Berrys.Length; j++) {
                    Berrys[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Corn) {
                for (int j = 0; j < Corns.Length; j++) {
                    Corns[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Dried_Seaweed) {
                for (int j = 0; j < Dried_Seaweeds.Length; j++) {
                    Dried_Seaweeds[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Salmon) {
                for (int j = 0; j < Salmons.Length; j++) {
                    Salmons[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Oil_Extract) {
                for (int j = 0; j < Oil_Extracts.Length; j++) {
                    Oil_Extracts[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            if (fromConsumable == ItemType.Glass) {
                for (int j = 0; j < Glass.Length; j++) {
                    Glass[j].SetActive(bs.currConsumables[i] > j);
                }
            }
            i++;
        }

        // show meals
        for (int k = 0; k < meals.Length; k++)
            meals[k].SetActive(bs.currResource > k);
    }

    /// <summary>
    /// Does nothing without a recipe, which leaves the previous meshes in place. Otherwise it uses
    /// only outputs[0], even when a recipe has more outputs.
    /// </summary>
    public void UpdateMealMeshes () {
        if (!bs.hasRecipe)
            return;

        // set itembox mesh
        foreach (ItemBox itembox in itemBoxes) {
            itembox.UpdateMesh(bs.recipe.outputs[0], -100, false);
        }

        // set dish mesh
        foreach (MeshFilter dish in dishes)
            dish.mesh = Inventory.instance.getItemData(bs.recipe.outputs[0]).mesh;

        // Ingredients are hidden after a recipe change. Update shows them again from the current
        // counts on its next frame, as long as it is enabled.
        HideFoods();
    }

    /// <summary>
    /// Turns off every mesh in each ingredient group and the meat. Meals and dishes are left as
    /// they are.
    /// </summary>
    void HideFoods () {
        foreach (GameObject obj in vegetables) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in fishes) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in herbs) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Eggs) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Bacons) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in waters) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in charcoals) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Flours) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Sugars) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Wheats) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Berrys) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Corns) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Dried_Seaweeds) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Salmons) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Oil_Extracts) {
            obj.SetActive(false);
        }
        foreach (GameObject obj in Glass) {
            obj.SetActive(false);
        }
        meat.SetActive(false);                
    }

    /// <summary>
    /// Searches the recipe's ingredients one by one and returns true on the first match. Returns
    /// false when the building has no recipe.
    /// </summary>
    bool RecipeContains (ItemType consumable) {
        if (bs.hasRecipe) {
            foreach (ItemType item in bs.recipe.ingredients) {
                if (item == consumable) {
                    return true;
                }
            }
        }
        return false;
    }
}
