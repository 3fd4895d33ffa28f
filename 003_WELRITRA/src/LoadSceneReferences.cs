/*
 * Each Space key press spawns a new copy of the first prefab in objs.
 */
using UnityEngine;

public class LoadSceneReferences : MonoBehaviour
{
    public GameObject[] objs;
    void Start()
    {
    }
    void Update()
    {
        
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Instantiate(objs[0]);
        }
        
    }
}
