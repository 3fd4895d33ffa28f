/*
 * Scratch component. Start instantiates each prefab in PlaceObjects' list. Inspector buttons set
 * the crafted-earrings count, finish the moon island and toggle settlers' costumes and star
 * trails, or print the index of the first active child.
 */
using NaughtyAttributes;
using UnityEngine;

public class Test : MonoBehaviour
{
    void Start()
    {
        for (int i = 0; i < PlaceObjects.instance.prefabs.Length; i++)
        {
            Instantiate(PlaceObjects.instance.prefabs[i]);
        }
    }
    void Update()
    {
    }
    [Button]
    void Test1()
    {
        Game.current.mooncakeEarringsCrafted=3;
    }
    [Button]
    void Test2()
    {

        // Needs a Cheats component in the scene; FindObjectOfType returns null when there is none.
        FindObjectOfType<Cheats>().FinishMoonIsland();

        foreach (var character in CharacterManager.instance.characters)
        {
            if (character.isSettler)
            {
                // Toggles, so a second press restores each settler's previous costume state.
                character.rig.SetMoonBunnyCostumeActive(!character.rig.hasMoonBunnyCostume);
            }
        }
        
        foreach (var character in CharacterManager.instance.characters)
        {
            if (character.isSettler)
            {
                // Only ever switches the star trail on.
                character.GetComponent<VFXEffects>().starTrailPS.gameObject.SetActive(true);
            }
        }
    }

    [Button("Print index")]
    void PrintIndex()
    {
        // Counts children in hierarchy order. For example, inactive, inactive, active prints 2,
        // and nothing is printed when no child is active.
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                print(index);
                break;
            }

            index++;
        }
    }

}
