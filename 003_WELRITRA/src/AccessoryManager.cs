/*
 * Chooses which head accessory a character shows and keeps its head meshes in step. NextAccessory
 * and PrevAccessory wrap the index within MAX_ACCESSORIES, skip index 6 and any excluded index,
 * then go through SetAccessory. SetAccessory records the choice on the character selection screen
 * if one exists and calls LoadAccessoryMesh to activate the matching child of headAccessories.
 * Helmet and eye-mask visibility then follow from the character's height and resting state.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class AccessoryManager : MonoBehaviour
{
    [HideInInspector] public GameObject helmet => headAccessories.helmet;
    public int currAccessory;
    public HeadAccessories headAccessories;
    public Sprite[] icons;

    private Character _character;
    private Character character
    {
        get
        {
            if (_character == null)
            {
                // Looked up lazily on first use and cached; a null result is looked up again on
                // the next access.
                _character = gameObject.GetComponent<Character>();
            }
            return _character;
        }
    }

    private void Start()
    {
        // Only non-male player characters get the crown and rubber duck nudged slightly downward.
        if (character != null && character.isPlayer && !character.isMale)
        {
            headAccessories.crown.position += new Vector3(0, -0.01f, 0);
            headAccessories.rubberDuck.position += new Vector3(0, -0.014f, 0);
        }
    }

    public static int MAX_ACCESSORIES => 31;
    /// <summary>
    /// Index 28 is excluded unless the wishlist setting is on, in which case -99 is listed instead,
    /// a value the browsing methods never reach.
    /// </summary>
    List<int> excludedAccessories = new List<int>() { SaveLoad.settings.HasWishlistedStormbridge ? -99 : 28 };

    public Accessory GetAccessory(int index)
    {
        var accessory = new Accessory(index);
        // Indices beyond the icon array still produce an accessory, just with no icon.
        if (index < icons.Length)
        {
            accessory.icon = icons[index];
        }
        return accessory;
    }

    public GameObject GetAccessoryGameObject(int childIndex)
    {
        return headAccessories.transform.GetChild(childIndex).gameObject;
    }

    public void LoadAccessoryMesh(int index)
    {
        currAccessory = index;
        int i = 0;
        foreach (Transform child in headAccessories.transform)
        {
            // Index 3 activates child 2, while index 0 matches no child, so every accessory mesh
            // is hidden before the helmet check runs.
            child.gameObject.SetActive(i == currAccessory - 1); // subtract 1 since first item is the helmet
            i++;
        }
        UpdateHelmetVisibility();
    }

    public void MakeAllHatsShiny()
    {
        var meshRenderers = headAccessories.GetComponentsInChildren<MeshRenderer>();
        foreach (var meshRenderer in meshRenderers)
        {
            var materials = new Material[meshRenderer.materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = meshRenderer.sharedMaterials[i];
                // Set metal components
                materials[i].SetFloat("_Metallic", 0.8f);
                materials[i].SetFloat("_Glossiness", 0.8f);
            }
            meshRenderer.materials = materials;
        }
    }

    public void UpdateHelmetVisibility()
    {
        if (Scenes.isGameScene)
        {
            // The helmet only shows below a height of -5, and only in game scenes; elsewhere both
            // objects keep their current state.
            helmet.SetActive(transform.position.y < -5);
            headAccessories.eyeMask.SetActive(character.isResting);
        }
    }

    public void NextAccessory()
    {
        currAccessory++;
        if (currAccessory >= MAX_ACCESSORIES)
        {
            currAccessory = 0;
        }
        // Skipping recurses in the same direction, so several skipped indices in a row are passed
        // over in one call.
        if (currAccessory == 6 || excludedAccessories.Contains(currAccessory)) // world's dumbest way to skip some accessories like the trapper's hat
        {
            NextAccessory();
        }
        else
        {
            SetAccessory(currAccessory);
        }
    }

    public void PrevAccessory()
    {
        currAccessory--;
        if (currAccessory < 0)
        {
            currAccessory = MAX_ACCESSORIES - 1;
        }
        if (currAccessory == 6 || excludedAccessories.Contains(currAccessory))  // world's dumbest way to skip some accessories like the trapper's hat
        {
            PrevAccessory();
        }
        else
        {
            SetAccessory(currAccessory);
        }
    }

    public void SetAccessoryPublic(int currAccessory)
    {
        SetAccessory(currAccessory);
    }

    public int chosenPlayerAccessory
	{
        get
        {
            if (PhotonNetwork.OfflineMode)
            {
                return Game.current.playerAccessory;
            }
            else
            {
                return SaveLoad.settings.playerAccessory;
            }
		}
	}

    void SetAccessory(int currAccessory)
    {
        this.currAccessory = currAccessory;
        if (CharacterSelection.instance)
        {
            CharacterSelection.instance.playerAccessoryTemp = currAccessory;
        }
        LoadAccessoryMesh(currAccessory);
    }
}
