/*
 * Holds a prefab reference and a flag, with no behaviour.
 */
using UnityEngine;

public class ConvertObjToPrefab : MonoBehaviour
{
    public GameObject prefab;
    public bool hasChildText;
}
