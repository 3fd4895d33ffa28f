/*
 * Holds one flag for a research branch object, saying its length is set by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ResearchBranch : MonoBehaviour
{
    public bool manuallySetLength;
}
