/*
 * Stays hidden unless game data enables character select, and each click flips the character
 * select canvas between shown and hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeButton : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(Main.instance.gameData.hasCharSelect);
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        UIManager.instance.charSelectCanvas.gameObject.SetActive(!UIManager.instance.charSelectCanvas.gameObject.activeSelf);
    }
}
