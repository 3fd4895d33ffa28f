/*
 * Sets up a tourist NPC's look, item request and voice line. On the master or in single player,
 * InitializeAppearanceAndItemQuest randomizes the rig and picks an item and quantity scaled by
 * crew size. It sends these to other clients through SyncTouristAppearanceAndQuestRpc. Every
 * client then chooses a random clip by the rig's gender and chooses again after each play.
 */
using Photon.Pun;
using UnityEngine;

[SelectionBase]
public class TouristNPC : MonoBehaviour
{
    public RigController rig;
    public PhotonView photonView;
    public OnTriggerEnterPlayAudio onTriggerEnterPlayAudio;

    public AudioClip[] maleClips;
    public AudioClip[] femaleClips;

    public ItemType itemType { get; private set; }
    public int quantity { get; private set; }

    /// <summary>
    /// Model indices below 53 count as male and pick from maleClips.
    /// </summary>
    public bool isMale => rig.activePolyperfectModelIndex < 53;

    [ContextMenu("InitializeAppearanceAndItemQuest")]
    public void InitializeAppearanceAndItemQuest()
    {
        if (PhotonManager.IsMasterOrSinglePlayer)
        {
            rig.RandomizeCharacter();

            // Add item quest
            float multiplier = 0.5f;

            // Crew size sets how many quest types can be drawn and the quantity multiplier. Under
            // 5 crew gives 4 types at 0.5. From 5 there are 5 types, from 10 the multiplier is
            // 0.75, from 15 there are 6 types at 1.0, from 20 it is 1.25 and from 25 it is 1.5.
            int questCount = 4;
            if (CharacterManager.instance.characters.Count >= 5)
            {
                questCount = 5;
            }
            if (CharacterManager.instance.characters.Count >= 10)
            {
                multiplier = 0.75f;
            }
            if (CharacterManager.instance.characters.Count >= 15)
            {
                questCount = 6;
                multiplier = 1.0f;
            }
            if (CharacterManager.instance.characters.Count >= 20)
            {
                multiplier = 1.25f;
            }
            if (CharacterManager.instance.characters.Count >= 25)
            {
                multiplier = 1.50f;
            }

            // The integer Random.Range excludes its upper bound, so rng runs from 0 to
            // questCount-1. The Booze and Toilet cases appear only with larger crews.
            int rng = Random.Range(0, questCount);
            switch (rng)
            {
                case 0:
                    itemType = ItemType.Fish;
                    // Range(-5, 5) gives -5 to 4, so the base is 5 to 14. The base-5 cases give 3
                    // to 6.
                    quantity = 10 + Random.Range(-5, 5);
                    break;
                case 1:
                    itemType = ItemType.ImpossiblePill;
                    quantity = 5 + Random.Range(-2, 2);
                    break;
                case 2:
                    itemType = ItemType.DrinkingWater;
                    quantity = 10 + Random.Range(-5, 5);
                    break;
                case 3:
                    itemType = ItemType.Fuel;
                    quantity = 5 + Random.Range(-2, 2);
                    break;
                case 4:
                    itemType = ItemType.Booze;
                    quantity = 1;
                    break;
                case 5:
                    itemType = ItemType.Toilet;
                    quantity = 1;
                    break;
            }

            // For example, base 9 at 0.75 gives 6.75, which rounds to 7. Booze at 0.5 gives 0.5,
            // which RoundToInt rounds to 0, so the line below raises it to 1.
            quantity = Mathf.RoundToInt(quantity * multiplier);
            if (quantity < 1) quantity = 1;

            // Sync to RPC
            photonView.RPC("SyncTouristAppearanceAndQuestRpc", RpcTarget.Others, rig.activePolyperfectModelIndex, itemType, quantity);
        }

        SetAudioToPlay();
        // Picks a new random clip after each play, so repeated triggers vary.
        onTriggerEnterPlayAudio.onPlayedAudio = SetAudioToPlay;
    }

    [PunRPC]
    void SyncTouristAppearanceAndQuestRpc(int activePolyperfectModelIndex, ItemType itemType, int quantity)
    {
        this.itemType = itemType;
        this.quantity = quantity;

        rig.SetPolyperfectCharacter(activePolyperfectModelIndex);
    }

    void SetAudioToPlay()
    {
        if (isMale)
        {
            onTriggerEnterPlayAudio.audioClip = maleClips[Random.Range(0, maleClips.Length)];
        }
        else
        {
            onTriggerEnterPlayAudio.audioClip = femaleClips[Random.Range(0, femaleClips.Length)];
        }
    }
}
