/*
 * One slot on the rocket panel for a single rocket part. Start reads the slot index from the
 * object's name and fills the popup and icon from itemData. A click inserts the part only while
 * this slot is unused and at least one copy is in the inventory. Inserting removes one item, marks
 * the slot in Game.current.rocketPartsUsed, refreshes the panel, plays a sound and runs a ring
 * animation. UpdateUI dims unused slots and shows the cursor hint when insertion is possible.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RocketPartButton : MonoBehaviour
{
    public RocketPanel rocketPanel;
    public ItemData itemData;
    public PopupScript popupScript;
    public Button button;
    public Image rocketPartIcon;
    public Image mouseCursor;
    public Image ring;

    public int index;

    /// <summary>
    /// Any owned copy of the part allows insertion, as long as this slot is not already used.
    /// </summary>
    public bool canInsertRocketPart => !Game.current.rocketPartsUsed[index] && Inventory.instance.getItemCount(itemData.itemType) > 0;

    void Reset()
    {
        popupScript = GetComponent<PopupScript>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The index must be set before UpdateUI reads rocketPartsUsed.
        index = Toolbox.getIndex(name);
        popupScript.title = itemData.displayName;
        popupScript.body = itemData.displayDesc;
        rocketPartIcon.sprite = itemData.icon;

        button.onClick.AddListener(ClickedBtn);

        UpdateUI();
    }

    public void UpdateUI()
    {
        // Used slots show the icon in white; unused slots show a half-transparent black
        // silhouette.
        rocketPartIcon.color = Game.current.rocketPartsUsed[index] ? Color.white : new Color(0, 0, 0, 0.5f);
        mouseCursor.gameObject.SetActive(canInsertRocketPart);
    }

    void ClickedBtn()
    {
        if(canInsertRocketPart)
        {
            InsertRocketPart();
        }
    }

    void InsertRocketPart()
    {
        Inventory.instance.RemoveItem(itemData.itemType, 1);
        Game.current.rocketPartsUsed[index] = true;
        // The panel refresh runs after the flag is set so it sees the new state.
        rocketPanel.UpdateUI();
        AudioPlayer.PlaySound(13);

        StartCoroutine(StartRingAnimationCR());
    }

    IEnumerator StartRingAnimationCR()
    {
        float elapsed = 0f;

        ring.gameObject.SetActive(true);

        ring.transform.localScale = Vector3.zero;
        ring.color = Color.white;

        // Over about one second the ring grows from scale 0 to 1 while its alpha falls from 1 to
        // 0; at elapsed 0.5 it is at half scale and half opacity.
        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            ring.transform.localScale = Vector3.one * elapsed;
            ring.color = new Color(1, 1, 1, 1 - elapsed);
            yield return null;
        }

        ring.gameObject.SetActive(false);
    }
}
