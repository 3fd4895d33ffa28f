/*
 * Holds the panel parts that FishingVillageRecruitment fills in and wires after instantiating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishingVillageRecruitmentPanel : MonoBehaviour
{
    public BarScript bar;
    public Button instaFillBtn;
    public GameObject lastLockedCharacterPanel;
    public Button closeBtn;
}
