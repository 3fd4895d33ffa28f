/*
 * At start, activates each listed object on WebGL builds and deactivates it elsewhere; Reset lists
 * just this object.
 */
using UnityEngine;

public class EnableOnWebGL : MonoBehaviour
{
    public GameObject[] objs;
    void Start()
    {
        foreach(GameObject obj in objs)
            obj.SetActive(Game.isWebGL());
    }

    private void Reset()
    {
        objs = new GameObject[] { gameObject };
    }
}
