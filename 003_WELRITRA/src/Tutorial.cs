/*
 * Awake stores this component in the static instance; the last one to wake wins.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public static Tutorial instance;

    void Awake () {
        instance = this;
    }
}
