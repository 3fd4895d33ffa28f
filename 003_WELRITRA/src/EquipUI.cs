using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Creates the equip window once on first use and reuses it afterwards.
/// </summary>
public class EquipUI : MonoBehaviour
{
    public static EquipUI instance;
    public CharacterEquipWindow uiPrefab, uiObject;
    public bool isOpen => uiObject != null && uiObject.isOpen;

    private void Start()
    {
        instance = this;
    }

    public void OpenPanel(Character character)
    {
        if (uiObject == null)
        {
            // Created under the "Canvas~" object, then reparented to this object.
            uiObject = Instantiate(uiPrefab, GameObject.Find("Canvas~").transform);
            uiObject.transform.SetParent(transform);
        }

        uiObject.Open(character);
    }
}
