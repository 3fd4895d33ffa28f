/*
 * At start, keeps this object active only when the game data marks a demo build.
 */
using UnityEngine;

public class EnableOnDemo : MonoBehaviour
{ 
    void Start()
    {
        gameObject.SetActive(Main.instance.gameData.isDemo);
    }
}
