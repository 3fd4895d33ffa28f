/*
 * Fills one row of a job list: the item, the source and destination, and either the carrier's
 * state and distance or a reason why nobody has taken the job. DisplayJob must run before the
 * click handlers, because they read the stored job. Source and destination clicks select that
 * building, call MoveToward on it and close the menu panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class JobPanel : MonoBehaviour
{
  public TextMeshProUGUI indexText;
  public TextMeshProUGUI itemText;
  public TextMeshProUGUI sourceBuildingText;
  public TextMeshProUGUI destinationBuildingText;
  public TextMeshProUGUI characterNameText;
  public TextMeshProUGUI characterStateText;
  public TextMeshProUGUI distanceLeftText;
  public TextMeshProUGUI reasonText;
  public Image itemImage;
  public Image sourceImage;
  public Image destinationImage;
  public Image characterImage;
  public Button openPrioritiesButton;
  private Job job;
  [Header("Localization")]
  public LocalizedString sourceAndDestinationOnDiffIslandsReference;
  public LocalizedString destinationOnAnIslandReference;
  public LocalizedString waitingForIdleReference;

  public void DisplayJob(Job job)
  {
    this.job = job;
    ItemData itemData = Inventory.instance.getItemData(job.itemType);
    this.itemText.text = itemData.displayName;
    this.itemImage.sprite = itemData.icon;
    BuildingData data1 = job.source.data;
    this.sourceBuildingText.text = data1.displayName;
    this.sourceImage.sprite = data1.icon;
    BuildingData data2 = job.destination.data;
    this.destinationBuildingText.text = data2.displayName;
    this.destinationImage.sprite = data2.icon;
    // Birds report through ParrotAI and Characters through agentAi. Any other type logs an error
    // and blanks its fields, though the name is still shown.
    if (job.c != null)
    {
      if (job.c.isBird)
      {
        ParrotAI component = job.c.GetComponent<ParrotAI>();
        this.characterStateText.text = component.GetParrotStateString();
        this.distanceLeftText.text = "<sprite name=Sandal>: " + component.distanceLeft.ToString("F1") + "m";
        this.characterImage.sprite = component.parrot.character.icon;
      }
      else if (job.c is Character)
      {
        Character c = (Character) (object) job.c;
        // Distances of 10000 or more, including an infinite remaining distance, show as blank;
        // 12.345 shows as 12.3m.
        this.distanceLeftText.text = c.agentAi.remainingDistance < 10000f ? "<sprite name=Sandal>: " + c.agentAi.remainingDistance.ToString("F1") + "m" : "";
        this.characterStateText.text = c.getStateDisplayString();
        this.characterImage.sprite = c.icon;
      }
      else
      {
        Debug.LogError((object) (((object) job.c)?.ToString() + " is not a character"));
        this.distanceLeftText.text = "";
        this.characterStateText.text = "";
        this.characterImage.sprite = null;
      }
      this.characterNameText.text = job.c.charName;
      this.characterImage.enabled = true;
      this.reasonText.gameObject.SetActive(false);
    }
    else
    {
      // With no carrier, the reason is picked in order: source and destination on different
      // islands, then a destination island other than 0, otherwise the waitingForIdle text. Only
      // that last case shows the priorities button.
      this.distanceLeftText.text = this.characterNameText.text = this.characterStateText.text = "";
      this.characterImage.enabled = false;
      this.reasonText.gameObject.SetActive(true);
      if (job.source.island != job.destination.island)
      {
        this.reasonText.text = this.sourceAndDestinationOnDiffIslandsReference.GetLocalizedString();
        this.openPrioritiesButton.gameObject.SetActive(false);
      }
      else if (job.destination.island != 0)
      {
        this.reasonText.text = this.destinationOnAnIslandReference.GetLocalizedString();
        this.openPrioritiesButton.gameObject.SetActive(false);
      }
      else
      {
        this.reasonText.text = this.waitingForIdleReference.GetLocalizedString();
        this.openPrioritiesButton.gameObject.SetActive(true);
      }
    }
  }

  public void ClickedSourceBuilding()
  {
    Toolbox.instance.buildingManager.SelectBuilding(this.job.source);
    BuildingCycleLookAt.instance.MoveToward(this.job.source);
    Toolbox.instance.menuPanelContainer.Close();
  }

  public void ClickedDestinationBuilding()
  {
    Toolbox.instance.buildingManager.SelectBuilding(this.job.destination);
    BuildingCycleLookAt.instance.MoveToward(this.job.destination);
    Toolbox.instance.menuPanelContainer.Close();
  }

  public void ClickedCharacter()
  {
    // Guards a row that has no job yet or no carrier assigned.
    if (this.job == null || !(this.job.c != null))
      return;
    this.job.c.FollowThisCharacter();
  }

  public void OpenPrioritiesPanel() => Toolbox.instance.menuPanelContainer.ToggleTab(6);
}
