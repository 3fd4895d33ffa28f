/*
 * Shows details of one selected placeable object. OpenPanel sets the object, fills the upgrade
 * popup text and refreshes the interaction buttons. Update then rebuilds the title, description,
 * cannon stats, recipe, settler slots and bonus text every frame. The panel deactivates itself
 * when no object is set.
 */
using UnityEngine;
using TMPro;

public class PropInfoPanel : MonoBehaviour
{
	public TMP_Text titleText;
	public TMP_Text bodyText;
	public TMP_Text settlerBonusText;
	public RecipeTooltip recipeTooltip;
	public Transform assignSettlerBtnGroup;
	public GameObject persistentIcon;
	public PopupScript upgradeBtnPopupScript;
	
	AssignSettlerButton[] assignSettlerButtons;
	PlaceableObject po;

	InteractObjectButton[] interactObjectBtns = new InteractObjectButton[0];	

	void Start()
	{
		// Each slot receives this panel once here, before Update starts calling ManualUpdate on
		// it.
		assignSettlerButtons = assignSettlerBtnGroup.GetComponentsInChildren<AssignSettlerButton>();
		foreach(AssignSettlerButton a in assignSettlerButtons)
		{
			a.ManualStart(this);
		}
	}

	void Update()
	{
		if(po != null)
		{
			titleText.text = po.displayName;
			bodyText.text = po.displayDesc;
			if(po.category != FurnitureCategory.None && !po.isRoguelike)
			{
				bodyText.text += "\n\n+1 HP<sprite name=Health>";	
			}

			// Cannon attack details
			if(po.canShoot)
			{
				// Only the first shoot entity's damage, speed and range are listed.
				bodyText.text += "\n\n" + LoadStatStrings.GetKey("Damage") + ": " + Game.ConvertToString(po.blockEntity.shootEntities[0].dmg, true, false) + "\n" + LoadStatStrings.GetKey("Speed") + ": " + Game.ConvertToString(po.blockEntity.shootEntities[0].attackSpeed, true, false) + "s\n" + LoadStatStrings.GetKey("Range") + ": " + Game.ConvertToString(po.blockEntity.shootEntities[0].range, true, false);
			}

			if(po.itemsConsumed.Length > 0 || po.itemsProduced.Length > 0)
			{
				recipeTooltip.SetRecipe(new Recipe(po.itemsConsumed, po.itemsProduced));
				recipeTooltip.SetActive(true);
			}
			else
			{
				recipeTooltip.SetActive(false);
			}

			foreach(AssignSettlerButton a in assignSettlerButtons)
			{
				a.ManualUpdate(po);
			}

			// Settler Bonus Texts
			if(po.requiredAssignedCharacters > 0)
			{
				settlerBonusText.text = LoadMessageStrings.GetKey("No Settler Assigned");
				settlerBonusText.color = new Color(1, 0.5f, 0);
			}
			else
			{
				settlerBonusText.text = po.GetSettlerBonusString();
				settlerBonusText.color = Color.white;
			}

		}
		else
		{
			// Deactivating stops Update until OpenPanel sets an object and shows the panel again.
			gameObject.SetActive(false);
		}
	}

	public void OpenPanel(PlaceableObject po)
	{
		this.po = po;
		gameObject.SetActive(true);
		persistentIcon.SetActive(po.isPersistent);
			

			// Update upgrade text
		upgradeBtnPopupScript.body = "";
		if(!po.isMaxed)
		{
			// The cost is read at the current level, so level 2 shows upgradeCosts[2]; it is
			// skipped once the object is maxed.
			upgradeBtnPopupScript.body += LoadGeneralStrings.GetKey("Cost") + ": " + po.upgradeCosts[po.level].cost + Item.GetSprite(po.upgradeCosts[po.level].itemType);
		}

		if(po.upgradesIncreaseMaxAssignedCharacters)
		{
			upgradeBtnPopupScript.body += "\n+1 Max Characters Assigned";
		}

		if(po.propId == PropID.Aquarium)
		{
			upgradeBtnPopupScript.body += "\n+10% chance of producing output";
		}

		// The parent's interaction buttons are looked up on the first open and reused afterwards.
		if(interactObjectBtns.Length == 0)
		{
			interactObjectBtns = transform.parent.GetComponentsInChildren<InteractObjectButton>();
		}


		foreach(InteractObjectButton b in interactObjectBtns)
		{
			b.UpdateActiveSelf();
		}
	}
}
