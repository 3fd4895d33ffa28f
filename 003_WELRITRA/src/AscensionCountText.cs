/*
 * Writes the current ascension count into the attached text once, at Start.
 */
using UnityEngine;
using TMPro;

public class AscensionCountText : MonoBehaviour
{
    private void Start()
    {
        GetComponent<TMP_Text>().text = Game.current.ascensions.ToString() + "";
    }
}
