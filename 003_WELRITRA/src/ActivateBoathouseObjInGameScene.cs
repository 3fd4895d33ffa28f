/*
 * Shows or hides the boathouse object on wake, following the game data's hasBoathouse flag.
 */
using UnityEngine;

public class ActivateBoathouseObjInGameScene : MonoBehaviour
{
    public GameObject boathouseObj;

    void Awake()
    {
        boathouseObj.SetActive(Main.instance.gameData.hasBoathouse);
    }
}
