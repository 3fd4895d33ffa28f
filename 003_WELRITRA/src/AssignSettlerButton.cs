/*
 * Shows one settler slot for the prop that PropInfoPanel passes in each frame. A filled slot shows
 * that settler's enlarged icon, an empty slot shows the default sprite with a plus sign, and a
 * click opens the characters panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssignSettlerButton : MonoBehaviour
{
	public Button button;
	public GameObject plusIcon;
	public Image personIcon;
	PropInfoPanel propInfoPanel;
	Sprite defaultPersonSprite;
	int index;

	public void ManualStart(PropInfoPanel propInfoPanel)
	{
		index = Toolbox.getIndex(name);
		this.propInfoPanel = propInfoPanel;
		button.onClick.AddListener(ClickedBtn);

		// Saved before ManualUpdate swaps the sprite, so empty slots can go back to the original
		// image.
		defaultPersonSprite = personIcon.sprite;
	}

	public void ManualUpdate(PlaceableObject po)
	{
		// Slots at or past the prop's maximum are hidden; with maxCharactersAssigned 2, slots 0
		// and 1 show and slot 2 hides.
		gameObject.SetActive(index < po.maxCharactersAssigned);

		// If spot has character, update icon
		if(index < po.assignedCharacters.Count)
		{
			personIcon.sprite = SpriteCache.instance.GetComponent<GetSettlerIcon>().GetCharacterIcon(po.assignedCharacters[index]);
			personIcon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

			plusIcon.SetActive(false);
		}
		else
		{	
			personIcon.sprite = defaultPersonSprite;
			personIcon.transform.localScale = Vector3.one;

			plusIcon.SetActive(true);
		}
	}

	void ClickedBtn()
	{
		Boathouse.instance.uiManager.ToggleCharactersPanel(true);
	}
}
