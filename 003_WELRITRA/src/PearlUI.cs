/*
 * Gathers the child PearlRow components when it starts and calls ManualUpdate on each row every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PearlUI : MonoBehaviour
{
    public PearlRow[] pearlRows;
    
    void Start()
    {
        pearlRows = GetComponentsInChildren<PearlRow>();
    }

    private void Update()
    {
        foreach (var item in pearlRows)
        {
            item.ManualUpdate();
        }
    }
}
