/*
 * On each enable, shows the extra grid objects only when build space is at least 200 percent (150
 * hides them), and hides the wreckage group when there is no wreckage.
 */
using UnityEngine;

public class ShowIfExtraBuildSpace : MonoBehaviour
{
    public GameObject[] objsActivatedIfExtraBuildSpace;
    public GameObject underwaterWreckageGridGroup;

    [ContextMenu("PrintCount")]
    void PrintCount()
    {
        print(GetComponentsInChildren<GridButton>(true).Length);
    }

    private void OnEnable() 
    {
        foreach (GameObject g in objsActivatedIfExtraBuildSpace)
        {
            g.SetActive(Game.current.sandboxData.buildSpacePercent >= 200);
        }
        if (!GameData.hasWreckage)
        {
            underwaterWreckageGridGroup.SetActive(false);
        }
    }
}
