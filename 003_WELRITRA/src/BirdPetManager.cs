/*
 * Owns the player's pet birds. On Awake it appends four clones of the first pet, gives entry i the
 * PetType i + 1, and restores the saved current pet. The unlock flags and the current pet live in
 * Game.current. SetCurrentPetType and AddNewPet update that state and then call UpdateActivePets.
 * Every unlocked pet is shown, but only the current one may land on the shoulder.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;

public class BirdPetManager : MonoBehaviour
{
    public Transform parrotPetGroup;
    public ParrotPet currentPet { get; private set; }
    public ParrotPet[] parrotPets;

    void Reset()
    {
        parrotPets = GetComponentsInChildren<ParrotPet>(true);
        parrotPetGroup = parrotPets[0].transform.parent;
    }

    private void Awake()
    {
        // Without a current game there is no pet state to read, so setup stops before any clones
        // are made.
        if (Game.current == null)
        {
            Debug.LogError("Game.current is null. Will not instantiate player parrot pets.");
            return;
        }

        List<ParrotPet> allParrotPets = new List<ParrotPet>(parrotPets);
        for (int i = 2; i < 6; i++)
        {
            ParrotPet newParrot = Instantiate(parrotPets[0], parrotPets[0].transform.position, parrotPets[0].transform.rotation, parrotPets[0].transform.parent);
            allParrotPets.Add(newParrot);
        }
        parrotPets = allParrotPets.ToArray();

        for (int i = 0; i < parrotPets.Length; i++)
        {
            // Entry i gets PetType i + 1, which is the inverse of the parrotPets[(int)type - 1]
            // lookup in SetCurrentPetType.
            PetType pt = (PetType)(i + 1);
            parrotPets[i].SetPetType(pt);
        }

        SetCurrentPetType(Game.current.petType);
    }

    /// <summary>
    /// When true, every unlocked pet is shown; when false, only the current pet is shown.
    /// </summary>
    bool allowMultiplePets = true; 

    /// <summary>
    /// Marks the pet unlocked, and makes it current only if no pet is current yet.
    /// </summary>
    public void AddNewPet(PetType petType)
    {
        Game.current.birdPetsUnlocked[(int)petType] = true;

        if (Game.current.petType == PetType.None)
        {
            SetCurrentPetType(petType);
        }

        UpdateActivePets();
    }

    void UpdateActivePets()
    {
        for (int i = 0; i < parrotPets.Length; i++)
        {
            if (allowMultiplePets)
            {
                // birdPetsUnlocked is indexed by PetType value, so entry i reads flag i + 1.
                parrotPets[i].gameObject.SetActive(Game.current.birdPetsUnlocked[i + 1]);
            }
            else
            {
                parrotPets[i].gameObject.SetActive(parrotPets[i].petType == Game.current.petType);
            }
        }
    }

    public void SetCurrentPetType(PetType petType)
    {
        Game.current.petType = petType;
        if (Game.current.petType == PetType.None)
        {
            currentPet = null;
        }
        else
        {
            // Example: PetType 3 selects parrotPets[2].
            currentPet = parrotPets[(int)Game.current.petType - 1];
        }
        

        foreach (ParrotPet pp in parrotPets)
        {
            pp.canLandOnShoulder = pp == currentPet;
        }

        UpdateActivePets();
    }

    [Button]
    public void IncreasePetType()
    {
        SetCurrentPetType(GetNextAvailablePet(1));
    }

    public void DecreasePetType()
    {
        // With six values, adding 5 modulo 6 moves the same way as subtracting 1, for example 3
        // becomes 2.
        SetCurrentPetType(GetNextAvailablePet(5));
    }

    /// <summary>
    /// Steps through PetType values modulo 6, starting after the current one. It returns the first
    /// value that is unlocked, or the first value at all when locked pets may be shown. After six
    /// misses it returns None. Example: from value 5 with offset 1, the first candidate is 6 % 6 =
    /// 0.
    /// </summary>
    PetType GetNextAvailablePet(int offset)
    {
        int count = 6;

        PetType startPetType = Game.current.petType;
        for (int i = 0; i < count; i++)
        {
            startPetType += offset;
            startPetType = (PetType)(((int)startPetType) % count);

            if (Game.current.birdPetsUnlocked[(int)startPetType] || SelectPetUI.CanShowLockedPets)
            {
                return startPetType;
            }
        }
        return PetType.None;
    }
}
