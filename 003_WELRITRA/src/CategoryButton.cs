/*
 * Derives the tab's index and furniture category from its object name in the editor. A click
 * selects that category's prop group.
 */
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton : MonoBehaviour
{
	public int index;
	public FurnitureCategory category;
	public Button button;
	public bool isRoguelike;
	public bool isHidden;
	
	void OnValidate()
	{
		index = CafeManager.getIndex(name);
		category = (FurnitureCategory)index;
		button = GetComponent<Button>();
	}

	void Awake()
	{
		button.onClick.AddListener(ClickedBtn);
	}

	void ClickedBtn()
	{
		PropButtonManager.instance.SelectCategory(category);
	}
}
