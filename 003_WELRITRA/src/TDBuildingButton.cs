using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TDBuildingButton : MonoBehaviour
{
    public BuildingData data;
    public Image icon;
    public TextMeshProUGUI text;
    public TextMeshProUGUI costText;
    public PopupScript popupScript;
    public void Initialize(BuildingData data)
    {
        this.data = data;
        gameObject.SetActive(true);
        icon.sprite = data.icon;
        text.text = data.displayName;
        popupScript.title = data.displayName;
        popupScript.body = data.displayDesc;
        // Shown cost is the same atoms cost that TryToBuild charges.
        costText.text = data.airEntityData.cost.ToString() + " <sprite name=Nylon>";
    }

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    //Create ghost blue building and listen if player tries to build on available grids
    public void ClickedBtn()
    {
        if (TDBuildingManager.instance.ghost != null)
        {
            // Only one ghost exists at a time; the old one is destroyed first.
            Destroy(TDBuildingManager.instance.ghost.gameObject);
        }
        TDBuildingManager.instance.CreateGhost(data);

        TDBuildingManager.instance.SetGridsActiveSelf(true);
    }
}
