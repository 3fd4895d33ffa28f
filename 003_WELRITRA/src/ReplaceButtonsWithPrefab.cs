/*
 * Holds an array of button objects and a button prefab; it has no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplaceButtonsWithPrefab : MonoBehaviour
{
    public GameObject[] buttonsToReplace;
    public GameObject buttonPrefab;
}
