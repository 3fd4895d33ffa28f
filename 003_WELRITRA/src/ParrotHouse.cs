using UnityEngine;
using System.Collections.Generic;
using NaughtyAttributes;

// parrot house spawns boids and lets them exist in the world
public class ParrotHouse : MonoBehaviour
{
    public int charactersToSpawn = 1;
    public CharacterType characterType = CharacterType.Parrot;
    public BuildingScript bs;
    [ReadOnly]
    public List<Parrot> parrots=new List<Parrot>();
    public GameObject[] consumables0;
    [ReadOnly]
    public int numOfCharactersLivingHere;

    private void Reset()
    {
        bs = GetComponent<BuildingScript>();
        bs.parrotHouse = this;
    }

    private void Start()
    {
        if (Scenes.isBuildPlayerBaseOrRocketCinematic)
        {
            return;
        }
        bs.onResourcesAmountChanged += UpdateMeshes;

#if !UNITY_SERVER
        isGhost = bs.isGhost;
        UpdateMeshes();
#endif

        if (!bs.isGhost && !bs.data.isFeeder)
        {
            for (int i = 0; i < charactersToSpawn; i++)
            {
                BirdManager.GetBirdManager(characterType).SpawnNewParrot(transform.position + (new Vector3(0,1,0)), -1);
            }
        }
    }

    bool isGhost;
    private void OnDestroy()
    {
        if (gameObject.scene.isLoaded)
        {
            if (!isGhost && !bs.data.isFeeder)
            {
                for (int i = parrots.Count - 1; i >= 0; i--)
                {
                    BirdManager.GetBirdManager(characterType).RemoveParrot((parrots[i]));
                }
            }
        }
    }

    private void UpdateMeshes()
    {
        if (bs.currConsumables.Length > 0)
        {
            for (int i = 0; i < consumables0.Length; i++)
            {
                consumables0[i].gameObject.SetActive(i < bs.currConsumables[0]);
            }
        }
    }

    public void AssignParrot(Parrot p)
    {
        parrots.Add(p);
        numOfCharactersLivingHere++;
    }

    public void UnassignParrot(Parrot p)
    {
        parrots.Remove(p);
        numOfCharactersLivingHere--;
    }
}
