/*
 * Lets the player fire projectiles from a building while their character is interacting with it.
 * Space shoots when the cooldown allows, and the left and right shortcut keys turn objToRotate.
 * The cooldown halves with each building level and is recomputed on upgrade.
 */
using NaughtyAttributes;
using UnityEngine;

public class Shooty : MonoBehaviour
{
    public BuildingScript bs;
    public Transform objToRotate;
    public GameObject[] prefabs; //prefab should contain os2d
    public Transform bulletSpawnPos;
    public bool useCustomScale;
    [ShowIf("useCustomScale")]
    public float customScale = 0.05f;

    float defaultCooldown = .2f; // the higher the level, the shorter the cooldown. 
    float timeLastShot;
    float cooldown;
    float rotateSpeed = 180f;
    float projectileSpeed = 400f;

    void Start()
    {
        bs.onUpgraded += RecalculateShootCooldown;
        RecalculateShootCooldown();
    }

    void RecalculateShootCooldown()
    {
        // Level 0 gives 0.2 s, level 1 gives 0.1 s and level 2 gives 0.05 s.
        cooldown = defaultCooldown / Mathf.Pow(2, bs.level);
    }

    void Update()
    {
        // Input is ignored unless the local player's character is interacting with this particular
        // building.
        if (PlayerManager.LocalPlayerInstance.playerScript.character.interactedBuilding != bs)
        {
            return;
        }

        if (Input.GetKey(KeyCode.Space) && Time.time - timeLastShot >= cooldown)
        {
            timeLastShot = Time.time;
            Shoot();
        }


        if (Input.GetKey(SaveLoad.shortcutKeys.left))
        {
            // Turns at 180 degrees per second, independent of frame rate.
            objToRotate.localEulerAngles += new Vector3(0, rotateSpeed * Time.deltaTime, 0);
        }
        if (Input.GetKey(SaveLoad.shortcutKeys.right))
        {
            objToRotate.localEulerAngles -= new Vector3(0, rotateSpeed * Time.deltaTime, 0);
        }
    }

    void Shoot()
    {
        // Projectiles come from the pool by prefab name, picked at random among the prefabs.
        GameObject bulletObj = ObjectPool.createObject(
            prefabs[Random.Range(0, prefabs.Length)].name,
            null,
            bulletSpawnPos.position
            );


        bulletObj.transform.rotation = bulletSpawnPos.transform.rotation;

        if (useCustomScale)
        {
            bulletObj.transform.localScale = new Vector3(customScale, customScale, customScale);
        }

        // Launch force varies between 320 and 480, that is 400 × 0.8 to 1.2.
        bulletObj.GetComponent<Rigidbody>().AddForce(bulletSpawnPos.transform.forward * projectileSpeed * Random.Range(.8f, 1.2f)); //must be attached to CommonProjectile
        bs.audioSource.Play();
    }
}
