/*
 * Fires a pooled cannonball at the current enemy when the linked turtle raises its fire event,
 * then briefly shows a muzzle flash. The event is hooked up only in the game scene.
 */
using System.Collections;
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public Turtle turtle;
    [Header("Target Offset")]
    public Vector3 targetPositionOffset = Vector3.up;

    [Header("References")]
    public Transform spawnPos;
    public Cannonball bulletPrefab;
    public GameObject cannonMuzzleFlash;

    private void Reset() {
        spawnPos = transform;
    }

    private void Start() {
        if (Scenes.isGameScene && turtle != null) {
            turtle.onFireCannon += Fire;
        }
    }

    public void Fire() {
        if (Enemy.instance == null) {
            return;
        }

        Vector3 targetPos = Enemy.instance.transform.position + targetPositionOffset;

        GameObject spawnedCannonBall = ObjectPool.createObject(bulletPrefab.name, null, spawnPos.position);
        Cannonball newBullet = spawnedCannonBall.GetComponent<Cannonball>();

        // Flight time comes from the turtle, so Fire needs turtle set even when it is called
        // directly.
        newBullet.Launch(spawnPos.position, targetPos, turtle.timeTakenForCannonBulletToHitEnemy);

        if (cannonMuzzleFlash != null) {
            cannonMuzzleFlash.SetActive(true);
            // The flash stays on for 0.08 seconds, and the coroutine rechecks the reference before
            // hiding it.
            StartCoroutine(DisableMuzzleFlashAfter(0.08f));
        }
    }

    IEnumerator DisableMuzzleFlashAfter(float seconds) {
        yield return new WaitForSeconds(seconds);

        if (cannonMuzzleFlash != null) {
            cannonMuzzleFlash.SetActive(false);
        }
    }

}
