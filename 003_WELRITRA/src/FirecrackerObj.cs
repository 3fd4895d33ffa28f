/*
 * Pooled pickup that picks a random buff when enabled. It then shows its child firecracker meshes
 * one at a time as a countdown, and finally spawns an explosion and returns itself to the pool. A
 * Character entering its trigger during the countdown gains that buff, with a longer duration near
 * any building.
 */
using System.Collections;
using System;
using UnityEngine;

public class FirecrackerObj : MonoBehaviour
{
    public float duration = 60;
    public MeshRenderer[] firecrackers;
    private BuffType buffToGive;
    public enum BuffType { Productive, Motivation }

    [ContextMenu("Assign Firecracker Objs")]
    private void AssignFirecrackerObjs()
    {
        firecrackers = GetComponentsInChildren<MeshRenderer>(true);
    }
    
    private void OnEnable() {
        // Integer Random.Range excludes its upper bound, so 0 or 1 gives Productive or Motivation
        // with equal odds.
        buffToGive = (BuffType)UnityEngine.Random.Range(0, 2);
        StartCoroutine(DecreaseLengthCR());
    }

    IEnumerator DecreaseLengthCR()
    {
        // Each stage shows only mesh i. With duration 60 and 4 meshes, every stage lasts 15
        // seconds.
        for (int i = 0; i < firecrackers.Length; i++)
        {
            for (int a = 0; a < firecrackers.Length; a++)
            {
                firecrackers[a].gameObject.SetActive(a == i);
            }
            yield return new WaitForSeconds(duration / firecrackers.Length);
        }
        ObjectPool.createObject("TinyExplosion", null, firecrackers[0].transform.position);
        ObjectPool.instance.PoolObject(gameObject);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Character")) {
            Character c = other.GetComponent<Character>();
            if (c == null) {
                return;
            }
            float modifiedDuration = duration;
            // The break keeps the bonus from stacking, so several nearby buildings still give only
            // 1.2x; for example, 60 becomes 72.
            foreach (BuildingScript building in BuildingManager.instance.buildings) {
                if (Toolbox.checkIfNearby(building.position, transform.position, building.range)) {
                    modifiedDuration *= 1.2f;
                    break;
                }
            }
            if (buffToGive == BuffType.Productive) {
                c.chatBubble.emoteLocal(25, 2);
                // Adds to any remaining buff time rather than replacing it.
                c.productiveBuffDuration += modifiedDuration;
            } else {
                c.chatBubble.emoteLocal(0, 2);
                c.motivatedBuffDuration += modifiedDuration;
            }
        }
    }
}
