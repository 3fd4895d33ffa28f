/*
 * Prints a message from each Unity lifecycle callback. The button logs before and after
 * Instantiate, so the console shows whether the copy's Awake and OnEnable run during that call.
 */
using NaughtyAttributes;
using UnityEngine;

public class AwakeStartOnEnableTest : MonoBehaviour
{

    void Awake()
    {
        print("Awake");
    }

    void Start()
    {
        print("Start");
    }

    private void OnEnable()
    {
        print("OnEnable");
    }

    private void OnDisable()
    {
        print("OnDisable");
    }

    private void OnDestroy()
    {
        print("OnDestroy");
    }

    [NaughtyAttributes.Button]
    private void InstantiateCopy()
    {
        print("BeforeInstantiate");
        Instantiate(gameObject);
        print("AfterInstantiate");
    }
}
