using UnityEngine;



public class BoatVisuals : MonoBehaviour
{
    /// <summary>
    /// Read by other classes; this class has no behaviour of its own.
    /// </summary>
    public bool showAdditivelyOnPrevUpgrade = true;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
