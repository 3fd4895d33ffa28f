/*
 * Holds inspector references to an image and two text labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class PotionRateBox : MonoBehaviour
{
    public Image image;
    public TMP_Text lvText;
    public TMP_Text percentageText;

}
