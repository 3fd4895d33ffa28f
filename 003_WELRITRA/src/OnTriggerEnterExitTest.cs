/*
 * Logs the name of each collider that enters or leaves this object's trigger.
 */
using UnityEngine;

public class OnTriggerEnterExitTest : MonoBehaviour
{
    void Start()
    {
       
    }

    void OnTriggerEnter(Collider other)
    {
        print("OnTriggerEnter:"+other.gameObject.name);
    }
    void OnTriggerExit(Collider other)
    {
        print("OnTriggerExit:"+other.gameObject.name);
    }
}
