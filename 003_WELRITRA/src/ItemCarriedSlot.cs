/*
 * Each frame, shows the panel with the carried item's icon and count while charPanel's entity has
 * a job. Hides it otherwise, including when charPanel or its entity is missing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemCarriedSlot : MonoBehaviour
{
  public EntityPanel charPanel;
  public GameObject panel;
  public Image icon;
  public TMP_Text text;

  private void Update()
  {
    if (this.charPanel != null && this.charPanel.entity != null && this.charPanel.entity.doJobs.hasJob)
    {
      this.panel.SetActive(true);
      this.icon.sprite = Inventory.instance.getItemData(this.charPanel.entity.doJobs.job.itemType).icon;
      this.text.text = this.charPanel.entity.doJobs.job.itemsCarried.ToString() ?? "";
    }
    else
      this.panel.SetActive(false);
  }
}
