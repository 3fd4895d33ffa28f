/*
 * Shows or hides the shark mesh from SaveLoad.settings.Sharks, at Start and on request.
 */
using UnityEngine;

public class Shark : Singleton<Shark>
{
    public SkinnedMeshRenderer shark;

    void Start()
    {
        UpdateVisibility();
    }

    public void UpdateVisibility()
    {
        shark.gameObject.SetActive(SaveLoad.settings.Sharks);
    }
}
