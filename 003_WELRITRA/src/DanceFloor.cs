/*
 * Animates a dance floor and counts the players standing on it. Each frame the disco ball's
 * emission follows the light colour scaled by the saved intensity setting. A coroutine started on
 * enable gives the floor object a quarter turn each second and rescales the floor emission and the
 * light by that same setting. Trigger enter and exit keep each Character's counter and the player
 * list in step, and OnDestroy releases the players still inside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DanceFloor : MonoBehaviour {

    public BuildingScript bs;
    public Material discoBallMat;
    public Material danceFloorMat;
    public Light discoLight;
    public Transform objToRotate;

    private float defaultLightIntensity;

    // track players on dance floors to add negative mood effects
    public List<Character> playersOnDanceFloor = new List<Character>();

    private void Reset () {
        bs = GetComponent<BuildingScript>();
        discoLight = GetComponentInChildren<Light>();
        objToRotate = transform;
    }

    private void OnEnable () {
        StartCoroutine(rotateEveryFewSecs());
    }

    private void Awake () {
        // Cached before any scaling, so the coroutine multiplies the setting against the original
        // intensity instead of compounding it.
        defaultLightIntensity = discoLight.intensity;
    }

    private void Update () {
        discoBallMat.SetColor("_EmissionColor", discoLight.color * SaveLoad.settings.DanceFloorLightIntensity);
    }
    private IEnumerator rotateEveryFewSecs () {
        while (true) {
            yield return new WaitForSeconds(1);
            objToRotate.Rotate(new Vector3(0, 90, 0));
            danceFloorMat.SetColor("_EmissionColor", Color.white * SaveLoad.settings.DanceFloorLightIntensity);
            discoLight.intensity = defaultLightIntensity * SaveLoad.settings.DanceFloorLightIntensity;
        }
    }

    private void OnTriggerEnter (Collider other) {
        // Ghost buildings count nobody. A floor with no building reference still counts players.
        if (bs == null || !bs.isGhost)
        {
            if (other.CompareTag("Player"))
            {
                Character c = other.GetComponent<Character>();
                // This is a counter rather than a flag, so a player overlapping two floors stays
                // counted until they leave both.
                c.isOnDanceFloor++;
                playersOnDanceFloor.Add(c);
            }
        }
    }

    private void OnTriggerExit (Collider other) {
        if (bs == null || !bs.isGhost)
        {
            if (other.CompareTag("Player"))
            {
                SetThisPlayerAsNoLongerOverlappingWithDanceFloor(other.GetComponent<Character>());
            }
        }
    }

    private void OnDestroy () {
        discoBallMat.SetColor("_EmissionColor", new Color(1,1,1));
        danceFloorMat.SetColor("_EmissionColor", Color.white);

        // Iterates backwards because each call removes that player from this list.
        for (int i = playersOnDanceFloor.Count - 1; i >= 0; i--) {
            SetThisPlayerAsNoLongerOverlappingWithDanceFloor(playersOnDanceFloor[i]);
        }
    }

    private void SetThisPlayerAsNoLongerOverlappingWithDanceFloor (Character c) {
        c.isOnDanceFloor--;
        playersOnDanceFloor.Remove(c);
    }
}
