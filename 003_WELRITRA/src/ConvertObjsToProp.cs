/*
 * Exposes a PlaceObjects reference field and runs no logic itself.
 */
using UnityEngine;

public class ConvertObjsToProp : MonoBehaviour
{
    public PlaceObjects placeObjects;

    void Start()
    {

    }
}
