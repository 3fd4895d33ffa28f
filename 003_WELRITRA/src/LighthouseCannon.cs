/*
 * Holds the lighthouse cannon's per-card upgrade levels and its destruction effects. Shatter swaps
 * the intact object for a physics-driven debris prefab, and HideShatters swaps back.
 * ShatterEverything turns every placed object into a rigidbody and blasts them. It then starts a
 * sequence that sets the boat rocking, ignites a fire object and finally hands the boat to a
 * rotation script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Photon.Pun;

public class LighthouseCannon : Singleton<LighthouseCannon>
{
    public PlaceableObject placeableObject;
    public BlockEntity blockEntity;
    public GameObject shatterPrefab;
    GameObject shatterGroup;
    public int[] levels;

    void Start()
    {

    }

    public void JustUpgradedLighthouseCannon(Card card)
    {
        // levels is indexed by card type, so it needs an entry for every card type value.
        // RecalculateStats is called after the increment so the object's stats reflect the new
        // level.
        levels[(int)card.cardType]++;
        placeableObject.RecalculateStats();
    }

    [Button]
    public void Shatter()
    {
        placeableObject.gameObject.SetActive(false);
        shatterGroup = Instantiate(shatterPrefab, transform.position, Quaternion.identity, transform);
        foreach (Rigidbody rigidbody in shatterGroup.GetComponentsInChildren<Rigidbody>())
        {
            // Force 300 from a point 0.25 above the cannon, with a 3-unit radius and no upward
            // modifier.
            rigidbody.AddExplosionForce(300f, transform.position + new Vector3(0f, 0.25f, 0f), 3f, 0f);
        }
    }

    public void HideShatters()
    {
        placeableObject.gameObject.SetActive(true);
        Destroy(shatterGroup);
    }

    [Button]
    public void ShatterEverything()
    {
        // shatter all placeable objects
        List<Rigidbody> rigidbodies = new List<Rigidbody>();
        foreach (PlaceableObject placeableObject in PlaceObjects.instance.placeableObjects)
        {
            foreach (Collider collider in placeableObject.GetComponentsInChildren<Collider>())
            {
                if (collider is MeshCollider meshCollider)
                {
                    // Unity only lets a non-kinematic Rigidbody use a MeshCollider that is convex,
                    // so concave mesh colliders are switched before the body is added.
                    meshCollider.convex = true;
                }
            }
            rigidbodies.Add(placeableObject.gameObject.AddComponent<Rigidbody>());
        }
        foreach (Rigidbody rigidbody in rigidbodies)
        {
            // This pass uses a 50-unit radius and an upward modifier of 2, so the pieces are
            // lifted as well as pushed out.
            rigidbody.AddExplosionForce(300f, transform.position + new Vector3(0f, 0.25f, 0f), 50f, 2f);
        }

        // spawn explosion
        ObjectPool.createObject("BigExplosion", null, Boathouse.instance.rogueBoat.blockEntity.transform.position);

        // boat go crazy
        Boathouse.instance.visualBoatEntity.GetComponent<IdleRotateAnimationScript>().maxAngle = 15f;
        // Falling into the water no longer respawns the player, and the player is unparented below
        // so it stops following the boat's transform.
        Boathouse.instance.respawnPlayerIfFallIntoWater = false;
        FindObjectOfType<KWS.WaterSystem>().UseUnderwaterEffect = true;
        FindObjectOfType<KWS.WaterSystem>().UseCausticEffect = true;

        // unparent LocalPlayer
        LocalPlayer.instance.transform.SetParent(null);

        StartCoroutine(SinkBoatCR());
    }

    IEnumerator SinkBoatCR()
    {
        // Two seconds after the blast the first child of the fire object appears. Three seconds
        // later the idle rocking stops and RotateScript takes over.
        yield return new WaitForSeconds(2f);

        GameObject.Find("FireParent*").transform.GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(3f);
        Boathouse.instance.visualBoatEntity.GetComponent<IdleRotateAnimationScript>().enabled = false;
        Boathouse.instance.visualBoatEntity.GetComponent<RotateScript>().enabled = true;
    }
}
