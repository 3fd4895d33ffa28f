using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of wolves and has no behaviour of its own.
/// </summary>
public class WolfManager : MonoBehaviour
{
    public List<Wolf> wolves = new List<Wolf>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
