/*
 * Spawns pooled trash in a coroutine loop. Each pass picks a prefab by weight, applies the
 * substitution and skip rules, places the piece at a random z offset, removes pieces past
 * maximumXpos, then waits an interval scaled by speed bonuses. Every spawned object is tracked in
 * trashes. removeTrash is the shared exit, which fires the piece's onCollect before pooling it.
 */
using UnityEngine;
using System.Collections.Generic;
using NaughtyAttributes;
using System.Collections;

public class TrashSpawner : MonoBehaviour {
    public Trash[] prefabs;
    [Tooltip("Chance to spawn Fish, FishBig, Planks, Crate\nSum of chances does not need to be 100, but easier for humans to read if it adds to 100 so u can read it as percentage chance")]
    public float[] probabilities = { 30, 30, 35, 5 };
    public List<GameObject> trashes = new List<GameObject>();
    public float spawnInterval = 2;
    public Vector2 zPos = new Vector2(-10, 10);
    [Tooltip("If object is less than this value, it is destroyed")]
    public float maximumXpos = -25;
    public float moveSpeed = .5f;
    [ReadOnly]
    [Tooltip("This is set in script after u built a boatyard")]
    public float spawnSpeed = 1;
    [Tooltip("Change this for testing in the editor. It's not set in script.")]
    public float editorSpawnSpeed = 1;

    bool isLand {
        get {
            return (transform.position.y >= -2);
        }
    }

    void Start() {
        baseSpawnInterval = spawnInterval;
        // StartCoroutine runs the loop up to its first yield immediately, so one spawn pass
        // happens before the check below. Deactivating the GameObject then stops the coroutine.
        StartCoroutine(spawnTrash());

        if (!isLand && !Main.instance.gameData.hasSeafoodPlatter) {
            gameObject.SetActive(false);
        }
    }

    float baseSpawnInterval;
    IEnumerator spawnTrash() {
        while (true) {
            Trash trash = prefabs[Choose(probabilities)];
            if (trash.trashType == TrashType.Red_Envelope) {
                if (Game.current.daysSurvived < 10 || !Main.instance.gameData.hasCnyUpdate) {
                    trash = prefabs[3]; // Convert to crate if less than 10 days pass, or if not buying the has CNY update
                }
            }
            // The branch is empty, so a crate matching all three conditions is skipped for this
            // pass rather than replaced.
            if (Game.current.cratesCollected == 1 &&  // At the very start of the game, one crate is free so user won't be so strapped for wood
                trash.trashType == TrashType.Crate &&
                !Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Upgrade_Lightweight_Nets)) {
            }
            else {
                SpawnSpecificTrash(trash.name);
            }
            
            for (int i = 0; i < trashes.Count; i++) {
                if (trashes[i].transform.position.x < maximumXpos) {
                    removeTrash(trashes[i]);
                }
            }

            // E.g. base 2 s, spawnSpeed 1, trait bonus 1.5 and editor speed 1 give 2 / 1.5 / 1 ≈
            // 1.33 s between passes.
            spawnInterval = baseSpawnInterval / (spawnSpeed * TraitBonuses.TrashSpawnSpeed) / editorSpawnSpeed;
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    public GameObject SpawnSpecificTrash(string prefabToSpawn) {
        GameObject trash = ObjectPool.createObject(prefabToSpawn,
        transform,
        new Vector3(transform.position.x, transform.position.y, transform.position.z + Random.Range(zPos.x, zPos.y)));

        trash.transform.rotation = isLand ? 
            Quaternion.Euler(0, -90, 0) : 
            Quaternion.Euler(0, -135, 0);

        trashes.Add(trash);
        return trash;
    }

    public Trash SpawnSpecificTrash(TrashType trashType) {
        string prefabToSpawn = "";
        for (int i = 0; i < prefabs.Length; i++) {
            // The first prefab with a matching type is used.
            if (prefabs[i].trashType == trashType) {
                prefabToSpawn = prefabs[i].name;
                break;
            }
        }

        return SpawnSpecificTrash(prefabToSpawn).GetComponent<Trash>();
    }

    public void removeTrash(GameObject trashObj) {
        trashes.Remove(trashObj);
        Trash trash = trashObj.GetComponent<Trash>();
        // The callback runs after the object leaves the list but before pooling, while it is still
        // active.
        trash.onCollect?.Invoke(trash);
        ObjectPool.instance.PoolObject(trashObj);
    }

    public void MoveTrashSpawnerBackward() {
        // Detaching every child first leaves existing trash in place while the spawner moves.
        while (transform.childCount > 0) {
            transform.GetChild(0).SetParent(null);
        }
        int xDistanceToMove = 25;
        Toolbox.instance.trashSpawner.transform.position += new Vector3(xDistanceToMove, 0, 0);
        // E.g. a maximumXpos of -25 becomes -50 while the spawner moves 25 units toward +x.
        Toolbox.instance.trashSpawner.maximumXpos -= xDistanceToMove;
    }

    public static int Choose(float[] probs) {

        float total = 0;

        foreach (float elem in probs) {
            total += elem;
        }

        // Random.value can return 1.0, so randomPoint can equal total.
        float randomPoint = Random.value * total;

        for (int i = 0; i < probs.Length; i++) {
            // Walks the cumulative ranges: with weights {30, 30, 35, 5} and randomPoint 62, index
            // 0 leaves 32, index 1 leaves 2, and 2 < 35 returns index 2.
            if (randomPoint < probs[i]) {
                return i;
            } else {
                randomPoint -= probs[i];
            }
        }
        // Reached when randomPoint equals total or every weight is zero; an empty array gives -1.
        return probs.Length - 1;
    }

    public static int Choose(int[] probs) {

        float[] probsFloat = new float[probs.Length];

        for (int i = 0; i < probs.Length; i++) {
            probsFloat[i] = probs[i];
        }

        return Choose(probsFloat);
    }
}
