/*
 * Stages a cinematic of a settlement in Photon offline mode. Awake registers the scene's
 * Inventory, records each character's starting position and speeds up the trash spawner. When
 * animate is set, one coroutine per group runs at once. Each coroutine switches all of its
 * children off, then turns them back on one at a time with pauses. Along the way it fills building
 * stock and disables character movement components. Each frame, every person child has a
 * chanceToMove percent chance to jump to a random point around its recorded start.
 */
using System.Runtime.CompilerServices;
using NaughtyAttributes;
using UnityEngine;
using Photon.Pun;
using System.Collections;

public class Cinematic : MonoBehaviour
{
    public bool animate;
    public float intervalDeck = 0.05f, bigPauseIntervalDecks = 1, intervalBuildings=0.05f, bigPauseIntervalBuildings=1, intervalCharacters = 0.5f;
    public Transform decksGroup, buildingsGroup, personGroup;
    public float charRandomWanderRadius=2, boatRandomWanderRadius=5;
    [Range(0,100)]
    public int chanceToMove = 10;
    
    public Inventory inventory;
    public TrashSpawner trashSpawner;
    public float trashSpeedMult = 50, gainSpeed = 250;
    public Vector3[] charPositions;


    void Awake()
    {
        // Offline mode is set before the groups are activated, so Photon calls in the activated
        // objects run locally without a server connection.
        PhotonNetwork.OfflineMode = true;

        if(animate){
            StartCoroutine(enableBuildings(decksGroup));
            StartCoroutine(enableBuildings(buildingsGroup));
            StartCoroutine(enableBuildings(personGroup));
        }

        Inventory.instance = inventory;        

        // Positions are stored in child order, and Update indexes this array with its own counter
        // over the same children. The person group's child count must therefore stay the same
        // after Awake.
        charPositions = new Vector3[personGroup.childCount];
        int count = 0;
        foreach (Transform child in personGroup)
        {
            charPositions[count] = child.position;
            count++;
        }

        // Scaling the speed up and the interval down by the same factor changes both together.
        // With 50, trash moves 50 times faster and spawns 50 times as often.
        trashSpawner.moveSpeed *= trashSpeedMult;
        trashSpawner.spawnInterval /= trashSpeedMult;
    }

    // Update is called once per frame
    void Update()
    {
        int count = 0;
        foreach (Transform child in personGroup)
        {
            // The integer Random.Range(0,100) returns 0 to 99, so chanceToMove 10 gives each child
            // a 10% chance per frame.
            if(Random.Range(0,100)<chanceToMove){
                var baseVec = charPositions[count];
                float wanderRadius = child.name == "Boat" ? boatRandomWanderRadius : charRandomWanderRadius;
                Vector3 newVec = baseVec + Random.insideUnitSphere*wanderRadius;
                // Restoring the base Y keeps each jump horizontal. The yaw is a whole number of
                // degrees from 0 to 359.
                newVec.y = baseVec.y;
                child.position = newVec;
                child.eulerAngles = new Vector3 (0,Random.Range(0,360),0);
            }

            count++;
        }
    }

    [Button]
    void reverseChildOrder()
    {
        // Moving each child in turn to the front reverses the order. For example, A,B,C becomes
        // B,A,C and then C,B,A.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).SetAsFirstSibling();
        }
    }

    IEnumerator enableBuildings(Transform group)
    {
        foreach (Transform child in group)
        {
            child.gameObject.SetActive(false);
        }
        int childsActivated = 0;

        while (childsActivated < group.childCount)
        {
            var child = group.GetChild(childsActivated).gameObject;
            child.SetActive(true);
            if(group == buildingsGroup){
                var bs = child.GetComponent<BuildingScript>();
                if(bs!=null){
                    bs.initializeArrays();
                    bs.gainSpeed = gainSpeed;
                    if(bs.buildingType == BuildingType.Farm){
                        bs.updateFarmVisuals();
                    }else if(bs.buildingType == BuildingType.Grill){
                        // Grills get item type 17 or 18 as their recipe, with even odds.
                        var rng = (ItemType)(Random.Range(0,2)==0?17:18);
                        bs.SetRecipe(new Recipe(rng, 0), true);
                    }else if(bs.buildingType == BuildingType.Charcoal_Maker){
                        bs.GetComponentInChildren<CharcoalMaker>().enabled = false;
                    }

                    // Each consumable slot gets its maximum added and reported through
                    // justInsertedItem. Producing buildings also get resourceMax added to their
                    // first resource slot.
                    for (int i = 0; i < bs.currConsumables.Length; i++)
                    {
                        bs.currConsumables[i]+= bs.consumeMax[i];
                        bs.justInsertedItem(bs.resourcesConsumed[i]);
                    }
                    if(bs.isProducingSomething){
                        bs.currResources[0]+= bs.resourceMax;
                        bs.justInsertedItem(bs.resourceProduced);
                    }
                }
            }else if(group == personGroup){
                var c = child.GetComponent<Character>();
                if(c!=null){
                    var aai = c.agentAi;
                    bool foo;
                    // The chained assignment sets the nav agent, foo and the Character component
                    // to false. The AI component then receives the same false.
                    c.enabled = foo = c.agent.enabled = false;
                    aai.enabled = foo;
                }
            }

            childsActivated++;
            // Decks get the long pause after every 10th child and buildings after every 5th.
            // Otherwise the group's short interval applies, and characters always wait
            // intervalCharacters. For example, deck 10 waits bigPauseIntervalDecks and deck 11
            // waits intervalDeck.
            if(childsActivated%10==0 && group == decksGroup)
                yield return new WaitForSeconds(bigPauseIntervalDecks);
            else if(childsActivated%5==0 && group == buildingsGroup)
                yield return new WaitForSeconds(bigPauseIntervalBuildings);
            else if(group == decksGroup)
                yield return new WaitForSeconds(intervalDeck);
            else if(group == buildingsGroup)
                yield return new WaitForSeconds(intervalBuildings);
            else
                yield return new WaitForSeconds(intervalCharacters);

        }
        yield return 0;
    }
}
