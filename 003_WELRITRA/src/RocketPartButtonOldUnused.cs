/*
 * A button that spends one rocket part from the inventory on the slot whose index comes from the
 * object's name. Start reads the index, fills the popup text, wires the click and refreshes the
 * icon. A click inserts only when canInsertRocketPart holds. Inserting marks the slot used,
 * refreshes the rocket panel and plays a growing, fading ring.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class RocketPartButtonOldUnused : MonoBehaviour
{
    public RocketPanel rocketPanel;

    [TooltipAttribute("Must match the island this rocket type is from. eg if rocketPart[0] is from bird island, the 0th button must set this to BirdIsland. Used for dispaly purposes")]
    public IslandType islandType;
    public LocalizedString tooltip;
    public PopupScript popupScript;
    public Button button;
    public Image rocketPartIcon;
    public Image mouseCursor;
    public Image ring; //animation ring
    /// <summary>
    /// Indexes both Game.current arrays with index, so index must be within their bounds, and it is
    /// only meaningful after Start has set it.
    /// </summary>
    public bool canInsertRocketPart => Game.current.rocketPartsFound[index] && !Game.current.rocketPartsUsed[index] && Inventory.instance.getItemCount(ItemType.RocketPart) > 0;
  
    public int index;

    private void Reset()
    {
        // Runs in the editor before Start has set index, so it casts whatever index the inspector
        // holds, 0 by default.
        islandType = (IslandType)index;
        popupScript = GetComponent<PopupScript>();
    }
    void Start()
    {
        index = Toolbox.getIndex(name);
        popupScript.body = $"A rocket part from {FindObjectOfType<IslandManager>().GetIslandName((int)islandType)}";
        button.onClick.AddListener(ClickedBtn);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // A used slot shows the icon at full white; an unused one shows it as a half-transparent
        // black silhouette.
        rocketPartIcon.color = Game.current.rocketPartsUsed[index] ? Color.white : new Color(0, 0, 0, 0.5f);
        mouseCursor.gameObject.SetActive(canInsertRocketPart);
    }

    void ClickedBtn()
    {
        if (canInsertRocketPart)
        {
            InsertRocketPart();
        }
    }

    void InsertRocketPart()
    {
        Inventory.instance.RemoveItem(ItemType.RocketPart, 1, true);
        Game.current.rocketPartsUsed[index] = true;
        rocketPanel.UpdateUI();
        AudioPlayer.PlaySound(SFXType.Ding);

        StartCoroutine(StartRingAnimationCR());
    }
    System.Collections.IEnumerator StartRingAnimationCR()
    {
        float elapsed = 0;
        ring.gameObject.SetActive(true);
        ring.transform.localScale = Vector3.zero;
        ring.color = Color.white;

        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            ring.transform.localScale = Vector3.one * elapsed;
            // Scale and alpha both follow elapsed: at 0.25 s the ring is quarter size at 0.75
            // alpha, and it is hidden once elapsed reaches 1.
            ring.color = new Color(1, 1, 1, 1 - elapsed);
            yield return null;
        }
        ring.gameObject.SetActive(false);
    }

}
