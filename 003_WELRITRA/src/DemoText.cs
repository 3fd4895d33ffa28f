/*
 * Hides this object when isHash is set; otherwise shows its text only in Steam demo builds.
 */
using TMPro;
using UnityEngine;

public class DemoText : MonoBehaviour
{
    public bool isHash;

    private void Start()
    {
        if (isHash)
            gameObject.SetActive(false);
        else
            GetComponent<TMP_Text>().enabled = Main.instance.gameData.isSteamDemo;
    }
}
