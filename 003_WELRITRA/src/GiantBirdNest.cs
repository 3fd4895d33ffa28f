/*
 * Controls a giant nest that starts destroyed and is repaired over the network. Item buttons and
 * the first full repair send Photon RPCs to all clients, and each client updates the shared save
 * flags and visuals itself. Game.current.hasBuiltBirdNest decides whether the destroyed or the
 * repaired objects are shown. On load it also snaps the mother bird onto the nest and rebuilds the
 * nest building if its grid cell is empty. A ring of small decorative birds under a rotating pivot
 * is kept equal in number to the Sea_Bird items held by the assigned building.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PhotonView))]
public class GiantBirdNest : MonoBehaviour
{
    public ClickableObject destroyedBirdNest;
    public GameObject objActivatedIfBirdNestRepaired;

    [Header("Small Visual Bird")]
    public Transform centerRotatingPivot;
    public GameObject birdPrefab;

    public Vector3 nestPosition => destroyedBirdNest.transform.position;

    [Header("Mother Bird")]
    public KewiSkin kewiSkin;
    public Animator birdDescendAnimator;
    public Animator motherBirdAnimator;

    [Header("Destroyed nest visuals")]
    public Transform nestItemBtnsGroup;
    public NestItemButton[] nestItemBtns;
    


    [Header("Set at runtime")]
    public BuildingScript bs;

    
    /// <summary>
    /// radius places spawned birds that far along the pivot's negative z side;
    /// randomPositionOffsetXYZ is the radius of the random jitter sphere around that point.
    /// </summary>
    public float radius = 5f;
    public float randomPositionOffsetXYZ = 0.2f;
    public float scale = 0.1f;
    public List<GameObject> fakeBirds = new List<GameObject>();


    private void Awake()
    {
        // The buttons are gathered from the group and initialized in Awake, before Start reads the
        // nest state.
        nestItemBtns = nestItemBtnsGroup.GetComponentsInChildren<NestItemButton>();
        foreach (NestItemButton item in nestItemBtns)
        {
            item.Initialize();
        }
    }

    private void Start()
    {
        UpdateNestVisibility();
        UpdateVisualBirdCount();
        if ( Game.current.hasBuiltBirdNest )
        {
            InstantlyMakeBirdStandOnNest();

            // Spawn the nest if it isn't already there
            if (BuildingManager.instance.checkIfGridHasBuilding(nestPosition) == false)
            {
                BuildingManager.instance.Build(BuildingType.Giant_Bird_Nest, nestPosition);
            }
        }
    }

    public void FixBirdNestForFirstTimeOnAllPlayers()
    {
        // RpcTarget.All includes the sender, so the caller's own state is also changed by the RPC
        // and not set directly.
        PhotonView.Get(Toolbox.instance).RPC("FixBirdNestForFirstTimeLocallyRpc", RpcTarget.All);
    }

    public void SendRpcToAllClientsToFixNestItem(int btnId)
    {
        PhotonView.Get(Toolbox.instance).RPC("FixNestItemRpc", RpcTarget.All, btnId);
    }

    [PunRPC]
    void FixNestItemRpc(int id)
    {
        // Records the item as given in the save, then refreshes every button whose id matches.
        Game.current.birdNestItemsGiven[id] = true;
        for (int i = 0; i < nestItemBtns.Length; i++)
        {
            if (nestItemBtns[i].id == id)
            {
                nestItemBtns[i].UpdateVisualObjAndBtnActiveSelf();
            }
        }
    }

    [PunRPC]
    void FixBirdNestForFirstTimeLocallyRpc()
    {
        // The flag is set before the cinematic starts, so UpdateNestVisibility inside the
        // coroutine swaps to the repaired nest.
        Game.current.hasBuiltBirdNest = true;
        BuildingManager.instance.Build(BuildingType.Giant_Bird_Nest, nestPosition);
        StartCoroutine(PlayCinematicCR());
        CostPopup.instance.Close();
    }

    private void InstantlyMakeBirdStandOnNest()
    {
        // A hash of 0 keeps the current state and moves it to normalized time 1, its end, so the
        // bird is already standing on the nest.
        birdDescendAnimator.Play(0, -1 , 1);
    }

    private IEnumerator PlayCinematicCR()
    {
        // There is a half-second delay before the nest camera. The mother bird then flies for 5
        // seconds before the camera resets.
        yield return new WaitForSeconds(0.5f);
        Toolbox.instance.setCamera((int)MouseOrbitImproved.CameraPositions.nestCam, true, false);
        Dialog.instance.Display(153);
        UpdateNestVisibility();
        motherBirdAnimator.SetBool("isFlying", true);
        yield return new WaitForSeconds(5);
        Toolbox.instance.resetCamera();
        motherBirdAnimator.SetBool("isFlying", false);
    }


    public void UpdateNestVisibility()
    {
        destroyedBirdNest.gameObject.SetActive(!Game.current.hasBuiltBirdNest);
        objActivatedIfBirdNestRepaired.SetActive(Game.current.hasBuiltBirdNest);
    }

    public void UpdateVisualBirdCount()
    {
        if (bs != null)
        {
            int birdsAssigned = bs.GetItemCount(ItemType.Sea_Bird);

            // Reconciles the two counts, and at most one of the loops runs. Example: 5 fake birds
            // with 3 assigned returns the 2 oldest, from the front of the list, to the pool. 1
            // fake bird with 3 assigned creates 2.
            int birdsToDelete = fakeBirds.Count - birdsAssigned;
            for (int i = 0; i < birdsToDelete; i++)
            {
                //pool it
                ObjectPool.instance.PoolObject(fakeBirds[0]);
                fakeBirds.RemoveAt(0);
            }
            int birdsToMake = birdsAssigned - fakeBirds.Count;
            for (int i = 0; i < birdsToMake; i++)
            {
                //make bird
                GameObject newBird = ObjectPool.createObject(birdPrefab.name, centerRotatingPivot, centerRotatingPivot.position + new Vector3(0, 0, -radius) + UnityEngine.Random.insideUnitSphere * randomPositionOffsetXYZ);
                newBird.transform.eulerAngles = new Vector3(0, -90, 0);

                fakeBirds.Add(newBird);
            }
        }
    }

    public void ParentBirdToRotator(Transform bird)
    {
        // Uses the same placement as the spawned fake birds, but the bird is not added to
        // fakeBirds, so the count reconciliation ignores it.
        bird.transform.SetParent(centerRotatingPivot);
        bird.transform.position = centerRotatingPivot.position + new Vector3(0, 0, -radius) + UnityEngine.Random.insideUnitSphere * randomPositionOffsetXYZ;

    }
}
