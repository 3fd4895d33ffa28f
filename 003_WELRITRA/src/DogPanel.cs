/*
 * Fills the info panel shown when an animal is selected: name, icon, description and a live state
 * line. OpenPanel sets the fixed parts by animal type and records whether a Dog component is a dog
 * or a cat. Update rewrites the state text each frame from that animal's animator flags. The gift
 * button opens a confirmation whose Yes handler spends a bone or a fish, shows the next gift
 * dialog and raises the saved gift counter. Deleting a rabbit returns it to the inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DogPanel : EntityPanel
{
	List<string> dogDialogs = new List<string>();
	List<string> catDialogs = new List<string>();

	private void Start()
	{
		// Loads ten lines per species. Keys are zero-padded, so i = 3 gives dogDialog_003 and
		// catDialog_003; index 9 is the last regular line.
		for (int i = 0; i < 10; i++)
		{
			dogDialogs.Add(LoadDialogStrings.GetKey("dogDialog_" + i.ToString("D3")));
			catDialogs.Add(LoadDialogStrings.GetKey("catDialog_" + i.ToString("D3")));
		}
	}

	[HideInInspector] public Animal animal;
	/// <summary>
	/// Only set in OpenPanel for Dog components; it picks bone or fish gifting and which dialog
	/// list GetDialog reads.
	/// </summary>
	bool isDog;

	public bool isOpen
	{
		get { return gameObject.activeSelf; }
	}

	private void Update()
	{
		//Update state text
		if (animal is Dog)
		{
			// Checked before the animator flags, so a rushing pet reads as running even while its
			// walk flag is off.
			if (((Dog)animal).isRushingTowardPlayer)
			{
				
				stateText.text = LoadGeneralStrings.GetKey("Running to you");
			}
			else if (animal.animator.GetBool("isWalking"))
			{
				
				stateText.text = LoadGeneralStrings.GetKey("Wandering");
			}
			else if (animal.animator.GetBool("isSitting"))
			{
				
				stateText.text = LoadGeneralStrings.GetKey("Sitting");
			} else
            {
				stateText.text = LoadGeneralStrings.GetKey("Idle");
			}
		}
		else if (animal is Chicken || animal is Chick)
		{
			if (animal.animator.GetBool("Run"))
			{
				
				stateText.text = LoadGeneralStrings.GetKey("Excited");
			}
			else if (animal.animator.GetBool("isWalking"))
			{
				
				stateText.text = LoadGeneralStrings.GetKey("Wandering");
			} else
            {
				
				stateText.text = LoadGeneralStrings.GetKey("Idle");
			}
		}
		else if (animal is Peacock)
		{
			if (animal.animator.GetBool("isRunning"))
			{
				stateText.text = LoadGeneralStrings.GetKey("Excited");
			} else
            {
				
				stateText.text = LoadGeneralStrings.GetKey("Idle");
			}
		}
		else if (animal is Mouse)
        {
			
			// Mice report their own state string instead of one picked from animator flags.
			stateText.text = animal.character.getStateDisplayString();
		} else
        {
			// Animal types not listed above show no state.
			stateText.text = "";
        }

	}

	/// <summary>
	/// Reopens the panel for the last shown animal to refresh its text; it does nothing before any
	/// animal has been opened.
	/// </summary>
	public void Reselect()
    {
		if (animal != null)
        {
			OpenPanel(animal);
        }
    }

	public void OpenPanel(Animal animal)
	{
		base.OpenPanel(animal);
		this.animal = animal;
		
		SetActive(true);
		animal.PlaySound();
		// Only Dog components, which include cats, get a renamable name.
		editNameButton.gameObject.SetActive(animal is Dog);
		// Reset each time so a tint from a previously shown adult rabbit doesn't carry over to
		// other icons.
		icon.color = Color.white;

        if (animal is Dog)
		{
			Dog dog = animal as Dog;

			isDog = !((Dog)animal).isCat;

			if (dog.isCat)
			{
				
				// A null or empty name is replaced with a default and written back into the save
				// data.
				if (Game.current.catName == null || Game.current.catName == "") Game.current.catName = "Havencat";
				nameText.text = Game.current.catName;
				icon.sprite = Inventory.instance.getItemData(ItemType.Unique_Havencat).icon;
			} else
            {
				
				if (Game.current.dogName == null || Game.current.dogName == "") Game.current.dogName = "Havendog";
				nameText.text = Game.current.dogName;
				icon.sprite = Inventory.instance.getItemData(ItemType.Golden_Retriever_Dog).icon;
			}
			// The description template receives the number 5 and the current whistle shortcut key
			// as its arguments.
			bodyText.text = string.Format(LoadMessageStrings.GetKey("DogDescription"), 5, SaveLoad.shortcutKeys.whistle);
        } else if (animal is Chicken)
        {
			nameText.text = LoadMessageStrings.GetKey("Chicken");
			icon.sprite = Inventory.instance.getItemData(ItemType.Chicken).icon;
			bodyText.text = LoadMessageStrings.GetKey("ChickenDescription");
        } else if (animal is Chick)
        {
			nameText.text = LoadMessageStrings.GetKey("Chick");
			icon.sprite = Inventory.instance.getItemData(ItemType.Chick).icon;
			bodyText.text = LoadMessageStrings.GetKey("ChickDescription");
        } else if (animal is Peacock)
        {
			nameText.text = LoadMessageStrings.GetKey("Peacock");
			icon.sprite = Inventory.instance.getItemData(ItemType.Peacock).icon;
			bodyText.text = LoadMessageStrings.GetKey("PeacockDescription");
		} else if (animal is Cow)
        {
			nameText.text = LoadMessageStrings.GetKey("Cow");
			icon.sprite = Inventory.instance.getItemData(ItemType.Cow).icon;
			bodyText.text = LoadMessageStrings.GetKey("CowDescription");
		} else if (animal is Mouse)
        {
			nameText.text = LoadItemStrings.GetItemName(ItemType.Mouse);
			icon.sprite = Inventory.instance.getItemData(ItemType.Mouse).icon;
			bodyText.text = LoadItemStrings.GetItemDescription(ItemType.Mouse);
		} else if (animal is Rabbit)
        {
			icon.sprite = Inventory.instance.getItemData(ItemType.Rabbit).icon;

			Rabbit rabbit = (Rabbit)animal;
			if (rabbit.isAdult)
            {
				nameText.text = LoadMessageStrings.GetKey("Rabbit");
				bodyText.text = LoadMessageStrings.GetKey("RabbitDescription");
				// Adult rabbits tint the shared rabbit icon by sex; babies keep the white set
				// above.
				icon.color = rabbit.isMale ? new Color32(0x90, 0xE3, 0xFF, 0xFF) : new Color32(0xFF, 0xAE, 0xF3, 0xFF);
			}
			else
			{
				nameText.text = LoadMessageStrings.GetKey("Baby Rabbit");
				bodyText.text = LoadMessageStrings.GetKey("BabyRabbitDescription");
			}
		} else
        {
			nameText.text = "Animal";
			bodyText.text = "No description set in DogPanel.cs";
		}
	}

	public void SetActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	public override void Close()
	{
		base.Close();
	}


    void GiveDogBoneAndDisplayDialog()
    {
		// The item count is checked again at confirmation time, before anything is spent.
		if (Inventory.instance.CheckIfEnoughItems(ItemType.DogBone, 1))
		{
			Inventory.instance.RemoveItem(ItemType.DogBone);
			
			// After the tenth gift the last regular line repeats: with 12 earlier gifts, index 9
			// is used.
			if (Game.current.timesGiftedToDog < dogDialogs.Count)
				Dialog.displayDialog(GetDialog(Game.current.timesGiftedToDog));
			else
				Dialog.displayDialog(GetDialog(dogDialogs.Count - 1));

			// Incremented after the dialog is shown, so GetDialog sees the number of gifts made
			// before this one.
			Game.current.timesGiftedToDog++;
		}
		else
			Dialog.displayDialog(75);

	}
    void GiveCatFishAndDisplayDialog()
    {
		
		if (Inventory.instance.CheckIfEnoughItems(ItemType.Fish, 1))
		{
			Inventory.instance.RemoveItem(ItemType.Fish);
			
			if (Game.current.timesGiftedToCat < catDialogs.Count)
				Dialog.displayDialog(GetDialog(Game.current.timesGiftedToCat));
			else
				Dialog.displayDialog(GetDialog(catDialogs.Count - 1));

			Game.current.timesGiftedToCat++;
		}
	}

	string GetDialog(int index)
	{
		// Milestone checks use the count before the increment: the 15th gift (count 14) gets
		// Dialog_101 and the 100th (count 99) gets Dialog_108. These return before any list
		// lookup.
		int timesGiftedTo = isDog ? Game.current.timesGiftedToDog : Game.current.timesGiftedToCat;
		string key = isDog ? "dog" : "cat";

		print(isDog);

		if (timesGiftedTo == 99)
			return LoadDialogStrings.GetKey(key + "Dialog_108");
		if (timesGiftedTo == 79)
			return LoadDialogStrings.GetKey(key + "Dialog_107");
		if (timesGiftedTo == 59)
			return LoadDialogStrings.GetKey(key + "Dialog_106");
		if (timesGiftedTo == 49)
			return LoadDialogStrings.GetKey(key + "Dialog_105");
		if (timesGiftedTo == 39)
			return LoadDialogStrings.GetKey(key + "Dialog_104");
		if (timesGiftedTo == 29)
			return LoadDialogStrings.GetKey(key + "Dialog_103");
		if (timesGiftedTo == 19)
			return LoadDialogStrings.GetKey(key + "Dialog_102");
		if (timesGiftedTo == 14)
			return LoadDialogStrings.GetKey(key + "Dialog_101");

		print("(" + Game.current.timesGiftedToCat + ")" + index + "/" + catDialogs.Count);

		//Replaces [timesGiftedToDog] with amount
		string strReplace;
		if (isDog)
        {
			// Fills the placeholder with the 1-based gift number: with 3 earlier gifts, index 3 is
			// used and the text shows 4.
			strReplace = dogDialogs[index].Replace("[timesGiftedToDog]", (timesGiftedTo + 1).ToString());
		} else
        {
			strReplace = catDialogs[index].Replace("[timesGiftedToCat]", (timesGiftedTo + 1).ToString());
		}

		return strReplace;
	}

    public override void ClickedGiftButton()
    {
		if (animal is Dog)
        {
			if (isDog)
            {
				if (Inventory.instance.getItemCount(ItemType.DogBone) > 0)
				{
					// Only offered when the item is held; the Yes button is wired to the handler
					// that spends it.
					PopupBox.instance.OpenPopup("Give a bone to " + Game.current.dogName + "?",
					"", "Yes", "No", "", 1,
					null, null);

					PopupBox.instance.button0.onClick.AddListener(GiveDogBoneAndDisplayDialog);
				} else
                {
					Dialog.instance.Display(77);
				}
			} else
            {
				if (Inventory.instance.getItemCount(ItemType.Fish) > 0)
				{
					PopupBox.instance.OpenPopup("Give a fish to " + Game.current.catName + "?",
					"", "Yes", "No", "", 1,
					null, null);

					PopupBox.instance.button0.onClick.AddListener(GiveCatFishAndDisplayDialog);
				} else
                {
					Dialog.instance.Display(264);
				}
			}

        } else if (animal is Rabbit)
        {
			// Rabbits get their own dialog; every other non-Dog animal gets a shared one.
			Dialog.instance.Display(79);
		} else
        {
			Dialog.instance.Display(78);
		}
	}

    public override void ClickedDeleteButton()
    {
		// Runs the base delete first. For rabbits it then also plays a sound, unregisters the
		// rabbit from the rabbit manager and gives one rabbit item back.
		base.ClickedDeleteButton();

		if (animal is Rabbit)
        {
			// Fetched from the base panel's entity rather than from the animal field.
			Rabbit rabbit = entity.GetComponent<Rabbit>();
			rabbit.PlaySound();
			RabbitManager.instance.RemoveRabbit(rabbit);
			Inventory.instance.AddItem(ItemType.Rabbit, 1);
		}
	}
}
