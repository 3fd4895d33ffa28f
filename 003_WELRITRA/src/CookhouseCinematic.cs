/*
 * Plays a fixed, timed cutscene in which one NPC fetches a meal and sits down to eat while another
 * walks to a fountain and drinks, then keeps lowering a water surface. Start is a coroutine, so
 * each yield pauses it for real seconds, and the order of waits and moves sets the pacing. Start
 * and Update share the isDrinking flag. Update does nothing until the coroutine sets that flag
 * near its end. From then on it lowers waterQuad every frame with no lower limit.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class CookhouseCinematic : MonoBehaviour
{
    public Character maleNPC;
    public GameObject maleNPC_eating;
    public GameObject femaleNPC_drinking;
    public GameObject mealToRemove;
    public Character femaleNPC;
    public Transform spotCookhouse;
    public Transform spotDiningTable;
    public Transform spotDrinking;
    public StandHere seat1;
    public StandHere drinkingFountain;
    public Transform waterQuad;
    public float waterDecreaseSpeed = 0.2f;
    private bool isDrinking;

    private IEnumerator Start()
    {
        // Photon is put in offline mode before any NPC call, so Photon calls made during the
        // cutscene need no server connection.
        PhotonNetwork.OfflineMode = true;

        maleNPC.agentAi.MoveForCinematics(spotCookhouse.position);
        yield return new WaitForSeconds(1.25f);
        maleNPC.chatBubble.emoteToAll(2, 2);
        yield return new WaitForSeconds(1.25f);
        mealToRemove.SetActive(false);
        maleNPC.carryItem.CarryItemType(ItemType.Meal);
        maleNPC.agentAi.MoveForCinematics(spotDiningTable.position);

        yield return new WaitForSeconds(2);
        seat1.Occupy(true);
        // Drops the seated NPC by one unit. The NPC's own mesh and animator are then hidden, and
        // the maleNPC_eating object enabled below is what is seen eating.
        maleNPC.transform.Translate(new Vector3(0, -1, 0));
        // The chained assignment sets animator.enabled to false first, and the renderer takes that
        // same value.
        maleNPC.GetComponentInChildren<SkinnedMeshRenderer>().enabled = maleNPC.animator.enabled = false;
        maleNPC.carryItem.CarryItemType(ItemType.None);
        maleNPC_eating.gameObject.SetActive(true);

        yield return new WaitForSeconds(1);
        maleNPC.chatBubble.emoteToAll(9, 2);

        femaleNPC.agentAi.MoveForCinematics(spotDrinking.position);

        yield return new WaitForSeconds(1);
        femaleNPC.chatBubble.emoteToAll(5, 2);

        yield return new WaitForSeconds(2);
        femaleNPC.GetComponentInChildren<SkinnedMeshRenderer>().enabled = femaleNPC.animator.enabled = false;
        femaleNPC.carryItem.CarryItemType(ItemType.None);
        femaleNPC_drinking.gameObject.SetActive(true);
        drinkingFountain.Occupy(true, femaleNPC);
        // Setting this flag starts the water drop in Update; it is never cleared here.
        isDrinking = true;

        yield return new WaitForSeconds(1);
        femaleNPC.chatBubble.emoteToAll(6, 2);
    }

    void Update()
    {
        if (isDrinking)
        {
            // Scaled by deltaTime, so the surface falls waterDecreaseSpeed units per second (0.2
            // at the default) whatever the frame rate.
            waterQuad.Translate(new Vector3(0, -Time.deltaTime * waterDecreaseSpeed, 0));
        }
    }
}
