/*
 * Drives one resource bar in the UI. In Start the bar derives its ResourceType from the number in
 * its GameObject name and fills its popup with localized text. Hovering the Hope bar opens and
 * closes the hope panel, and clicking any bar selects menu tab 5. ResourceManager also uses the
 * static name and description helpers, calling GetResourceDescription again to rebuild the
 * pollution tooltip.
 */
using UnityEngine;

public class ResourceBar : MonoBehaviour
{
	public BarScript barScript;

	public GameObject tutorialBox;

	public PopupScript popupScript;

	private int index;

	public ResourceType resourceType { get; private set; }

	private void Start()
	{
		// The cast assumes the number in the object's name matches a ResourceType value.
		// ResourceManager uses the same index to place this bar in its array.
		index = Toolbox.getIndex(base.name);
		resourceType = (ResourceType)index;
		popupScript.title = GetResourceName((ResourceType)index);
		popupScript.body = GetResourceDescription((ResourceType)index);
	}

	public void OnPointerEnter()
	{
		if (resourceType == ResourceType.Hope)
		{
			UIManager.instance.hopePanel.Open();
		}
	}

	public void OnPointerExit()
	{
		if (resourceType == ResourceType.Hope)
		{
			UIManager.instance.hopePanel.Close();
		}
	}

	public void ClickedResourceBar()
	{
		Toolbox.instance.menuPanelContainer.SelectTab(5);
	}

	public static string GetResourceName(ResourceType resourceType)
	{
		switch (resourceType)
		{
		case ResourceType.People:
			return LoadMessageStrings.GetKey("People");
		case ResourceType.Happiness:
			return LoadMessageStrings.GetKey("Town Happiness");
		case ResourceType.Power:
			return LoadMessageStrings.GetKey("Power");
		case ResourceType.Hope:
			return LoadMessageStrings.GetKey("Hope");
		case ResourceType.Pollution:
			return LoadMessageStrings.GetKey("Pollution");
		case ResourceType.Mana:
			return LoadItemStrings.GetItemName(ItemType.Mana);
		default:
			// A resource without a case falls back to a message that names the enum value.
			return "No description available for " + resourceType.ToString();
		}
	}

	public static string GetResourceDescription(ResourceType resourceType)
	{
		switch (resourceType)
		{
		case ResourceType.People:
			return LoadMessageStrings.GetKey("PeopleBody");
		case ResourceType.Happiness:
			return LoadMessageStrings.GetKey("HappinessBody");
		case ResourceType.Power:
			return LoadMessageStrings.GetKey("PowerBody");
		case ResourceType.Mana:
			return LoadItemStrings.GetItemDescription(ItemType.Mana);
		case ResourceType.Hope:
			// HopeBody is filled with 75, the same maximum ResourceManager gives the hope bar. It
			// also gets the Town Hall name and the name of research 18, wrapped in cyan rich-text
			// tags.
			return string.Format(LoadMessageStrings.GetKey("HopeBody"), 75, BuildingData.GetBuildingName(BuildingType.Town_Hall), "<color=#00ffff>" + LoadResearchStrings.GetResearchName(18) + "</color>");
		case ResourceType.Pollution:
			// The current maxPollution is written into the text, so the tooltip goes stale when
			// that value changes until UpdatePollutionTooltip rebuilds it.
			return string.Format(LoadMessageStrings.GetKey("PollutionBody"), Toolbox.instance.underwater.maxPollution, BuildingData.GetBuildingName(BuildingType.Filtration_Device));
		default:
			return "No description available for " + resourceType.ToString();
		}
	}
}
