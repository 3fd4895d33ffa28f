/*
 * Owns the build menu's category tabs and prop groups. Awake gathers both from the children, and
 * Start clicks the tab for the default category. Selecting a category activates only the group
 * whose array index equals the category's enum value. ClickedCategoryButton counts only visible
 * tabs, and SelectPropButton clicks into the active group.
 */
using UnityEngine;

public class PropButtonManager : MonoBehaviour
{
	[HideInInspector]
	public PropButtonGroup[] propBtnGroupArray;
	public CategoryButton[] categoryButtons;

	public GameObject blackTransBg;
	private PropButtonGroup currentActivePropButtonGroup;

	public FurnitureCategory defaultCategoryOnStart;

	public static PropButtonManager instance;
	
	bool isInitialized;

	void Awake()
	{
		instance = this;
		// Inactive groups are included, because SelectCategory keeps all but the selected one
		// hidden.
		propBtnGroupArray = GetComponentsInChildren<PropButtonGroup>(true);
		categoryButtons = GetComponentsInChildren<CategoryButton>();

		blackTransBg.SetActive(true);
	}

    void Start()
	{
		for(int i = 0; i < categoryButtons.Length; i++)
		{
			if(categoryButtons[i].category == defaultCategoryOnStart)
			{
				categoryButtons[i].button.onClick.Invoke();
				break;
			}
		}
	}

	public void UpdateCategoryTabButtonsVisibility(bool isRoguelike)
	{
		for(int i = 0; i < categoryButtons.Length; i++)
		{
			categoryButtons[i].gameObject.SetActive(isRoguelike == categoryButtons[i].isRoguelike && !categoryButtons[i].isHidden);
		}
	}

	public void ShowAllCategoriesCheat()
	{
		for(int i = 0; i < categoryButtons.Length; i++)
		{
			categoryButtons[i].gameObject.SetActive(!categoryButtons[i].isHidden);
		}
	}

	public void ClickedCategoryButton(int categoryButtonArrayIndex)
	{
		int idx = 0;
		for(int i = 0; i < categoryButtons.Length; i++)
		{
			if(categoryButtons[i].gameObject.activeSelf)
			{
				// With tabs 0 and 2 visible and tab 1 hidden, index 1 clicks tab 2.
				if(categoryButtonArrayIndex == idx)
				{
					categoryButtons[i].button.onClick.Invoke();
					return;
				}
				else
				{
					idx++;
				}
			}
		}
	}

	public void SelectCategory(FurnitureCategory category)
	{
		for(int i = 0; i < propBtnGroupArray.Length; i++)
		{
			propBtnGroupArray[i].gameObject.SetActive(i == (int)category);

			if(propBtnGroupArray[i].gameObject.activeSelf)
			{
				currentActivePropButtonGroup = propBtnGroupArray[i];
			}
		}
	}

	public void SelectPropButton(int index)
	{
		// An index past the active group's button count does nothing.
		if(index < currentActivePropButtonGroup.propButtons.Length)
		{
			currentActivePropButtonGroup.propButtons[index].ClickedPropButton();
		}
	}
}
