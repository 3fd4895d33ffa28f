/*
 * A component with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class DepositHere : MonoBehaviour {
    

    private void Start () {
    }

    private void Update () {
        
    }
}
