/*
 * Enables the child Animator and fires its Open trigger whenever an object tagged Player enters
 * this trigger.
 */
using UnityEngine;

public class UmbrellaMushroom : MonoBehaviour
{
    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            GetComponentInChildren<Animator>().enabled = true;
            GetComponentInChildren<Animator>().SetTrigger("Open");
        }
    }
}
