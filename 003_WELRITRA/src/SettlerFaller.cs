using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Drops a settler until it hits a building or deck, then spawns a walking settler at the nearest
/// point on the NavMesh.
/// </summary>
public class SettlerFaller : MonoBehaviour {
    // This is the avatar that will be spawned after this settler touches ground
    // Used to carry avatar over from previous version to this new type of falling
    public RigController rig;

    void Update() {
        // A settler that falls below a height of -5 is removed without spawning.
        if (transform.position.y <= -5) {
            DestroySelf();
        }
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.CompareTag("Building") || collision.gameObject.layer == LayerMask.NameToLayer("Deck")) {
            // Do not land on water (Allow boats and floats, solved by ignoring them)
            // Also allow land via Elevators to be fast without objections from NavMesh
            if (NavMesh.SamplePosition(transform.position, out NavMeshHit hit, 2f, NavMesh.AllAreas)) {
                // Only the Polyperfect model index is carried over; skin colour is not passed.
                Wallpaper.instance.SpawnSettler(hit.position, rig.activePolyperfectModelIndex);
            }

            DestroySelf();
        }
    }

    private void DestroySelf() {
        Destroy(gameObject);
    }
}
