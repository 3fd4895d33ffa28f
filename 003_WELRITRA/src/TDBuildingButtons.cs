/*
 * Fills the child building buttons from datas in order, hides buttons with no data, and lets
 * number keys 1 to 8 click them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TDBuildingButtons : MonoBehaviour
{
    public BuildingData[] datas;
    public TDBuildingButton[] buildingButtons;

    // Start is called before the first frame update
    void Start()
    {
        buildingButtons = GetComponentsInChildren<TDBuildingButton>();
        for (int i = 0; i < buildingButtons.Length; i++)
        {
            if (i < datas.Length)
                buildingButtons[i].Initialize(datas[i]);
            else
                buildingButtons[i].gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Check hotkeys
        for (int i = 1; i < 9; i++)
        {
            // Key i clicks button i-1 only when both arrays are that long. With 5 datas, keys 6 to
            // 8 do nothing. The loop stops before 9.
            if (Input.GetKeyDown(i.ToString()) && i <= buildingButtons.Length && i <= datas.Length)
            {
                buildingButtons[i-1].ClickedBtn();
            }
        }
    }
}
