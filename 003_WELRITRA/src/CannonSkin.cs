/*
 * Shows one cannon variant by enabling only the child of cannonGroup at the chosen index.
 */
using UnityEngine;

public class CannonSkin : Singleton<CannonSkin>
{
    public Transform cannonGroup;

    void Start()
    {
        if (!Scenes.isGameScene && !Scenes.isMainMenu) {
            gameObject.SetActive(false);
        }
    }

    public void SetCannon(int c) {
        int i = 0;
        foreach (Transform childTransform in cannonGroup) { 
            // An index outside the child range leaves every child disabled.
            childTransform.gameObject.SetActive(i == c);
            i++;
        }
    }
}
