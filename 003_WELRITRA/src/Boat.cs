/*
 * Drives one visiting boat, either a settler or a trader, through an Arriving, Docked, Leaving
 * cycle. Each frame Update moves the boat toward its dock point while arriving or docked, and
 * toward destinationPoint while leaving. Within 0.5 units of the dock it becomes Docked and calls
 * reachedPier; at the end of a departure it is either deactivated (Fishing_Village) or handed to
 * the boat manager to destroy. For a docked trader, Update also advances a timer stored on
 * Game.current and dismisses the trade panel once the trader manager's maximum is reached.
 * SetSubBoatType and activatePeople pick the props and settler models to show, ClickedSpeechBubble
 * routes a click to a dialog, panel or trader, and leave starts the departure and frees the dock
 * point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Boat : MonoBehaviour
{
	public enum BoatType
	{
		Settler,
		Trader
	}

	public enum BoatState
	{
		Arriving,
		Docked,
		Leaving
	}

	public BoatType boatType;

	[Header("Assigned at runtime")]
	public SubBoatType subBoatType;

	public Transform spawnPoint;

	public DockPoint dockPoint;

	public Transform destinationPoint;

	public BoatState state;

	/// <summary>
	/// Character models on board; Awake trims this to its first entry and destroys the rest, and
	/// activatePeople never configures more entries than it holds.
	/// </summary>
	[NaughtyAttributes.ShowIf("isSettler")]
	public GameObject[] persons;

	private PersonSpawner personSpawner;

	/// <summary>
	/// Parsed from the object's name in Start; only the trader with index 0 toggles the dog and cat
	/// props.
	/// </summary>
	private int boatIndex;

	[Header("Settler")]
	public TraitIcon traitIcon;

	[Header("Trader")]
	public Trader trader;

	[Header("UI")]
	public Button speechButton;

	public Image blackClockFill;

	public OnTriggerEnterActivateObject onTriggerEnterActivateObject;

	[Header("Misc Objects - TraderBoat")]
	public GameObject goldenRetriever;

	public GameObject havencat;

	[Header("Misc Objects - SettlerBoat")]
	public GameObject woodenRaft;

	public GameObject metalRaft;

	public GameObject scrapPile;

	public GameObject penguin;

	public GameObject chicken;

	public GameObject peacock;

	public GameObject whipChestGroup;

	[Header("Seagull Raft")]
	public GameObject seagullRaft;

	public GameObject seagullNest;

	public GameObject seagullCage;

	public GameObject parrotCage;

	public GameObject kewiCage;

	[NaughtyAttributes.ShowIf("isSettler")]
	public BoatSettler[] settlers;

	public IslandType islandType;

	public bool isBirdFedBiscuit;

	public float speed = 3f;

	private bool isSettler
	{
		get
		{
			return boatType == BoatType.Settler;
		}
	}

	/// <summary>
	/// Backed by Game.current rather than by this instance, so every Boat reads and writes the same
	/// docked time.
	/// </summary>
	public float durationDocked
	{
		get
		{
			return Game.current.durationTraderDocked;
		}
		set
		{
			Game.current.durationTraderDocked = value;
		}
	}

	private void Awake()
	{
		DestroyExcessPersonGameObjects();
	}

	private void Start()
	{
		boatIndex = Toolbox.getIndex(base.name);
		personSpawner = Toolbox.instance.personSpawner;
		state = BoatState.Arriving;
		speechButton.interactable = true;
		// The clock is the parent of the fill image and is shown only on trader boats.
		blackClockFill.transform.parent.gameObject.SetActive(boatType == BoatType.Trader);
		UpdateGoldenRetrieverActiveSelf();
		UpdateCatActiveSelf();
	}

	public void DestroyExcessPersonGameObjects()
	{
		// An empty array is left as is; otherwise entry 0 is kept, the others are destroyed, and
		// the array is replaced by a one-element array.
		if (persons.Length != 0)
		{
			GameObject item = persons[0];
			for (int i = 1; i < persons.Length; i++)
			{
				UnityEngine.Object.Destroy(persons[i].gameObject);
			}
			persons = new GameObject[1] { item };
		}
	}

	public void UpdateGoldenRetrieverActiveSelf()
	{
		if (boatType == BoatType.Trader && boatIndex == 0)
		{
			goldenRetriever.SetActive(!Game.current.hasBoughtGoldenRetrieverFromFarmer);
		}
	}

	public void UpdateCatActiveSelf()
	{
		if (boatType == BoatType.Trader && boatIndex == 0)
		{
			// The cat appears only once the golden retriever has been bought and while the cat
			// itself has not.
			havencat.SetActive(!Game.current.hasBoughtHavencatFromFarmer && Game.current.hasBoughtGoldenRetrieverFromFarmer);
		}
	}

	public void ClickedSpeechBubble()
	{
		// Ignores clicks after empty or leave has disabled and hidden the button.
		if (!speechButton.interactable || !speechButton.gameObject.activeSelf)
		{
			return;
		}
		// Records this boat on the boat manager as both the dialog boat and the selected boat
		// before any panel or dialog opens.
		Toolbox.instance.boatManager.boatBeingTalkedToInDialog = this;
		Toolbox.instance.boatManager.selectedBoat = this;
		// Order matters here: a Fishing_Village island wins over every subtype, then the subtypes
		// are checked, and only ordinary settler boats reach the Alf and new-arrival checks.
		if (boatType == BoatType.Settler)
		{
			if (islandType == IslandType.Fishing_Village)
			{
				UIManager.instance.fishingVillageRecruitment.TogglePanel();
			}
			else if (subBoatType == SubBoatType.Scrap)
			{
				Dialog.instance.Display(27);
			}
			else if (subBoatType == SubBoatType.Penguin)
			{
				Dialog.instance.Display(35);
			}
			else if (subBoatType == SubBoatType.Parrot)
			{
			}
			else if (subBoatType == SubBoatType.Chicken)
			{
				Dialog.instance.Display(49);
			}
			else if (subBoatType == SubBoatType.Seagulls)
			{
				Dialog.instance.Display(213);
			}
			else if (subBoatType == SubBoatType.GoldenSeagull || subBoatType == SubBoatType.PetParrot || subBoatType == SubBoatType.Kewi)
			{
				Dialog.instance.Display(isBirdFedBiscuit ? 233 : 231);
			}
			else if (subBoatType == SubBoatType.WhipChest)
			{
				Dialog.instance.Display(123);
			}
			else if (subBoatType == SubBoatType.Injured_Scientist)
			{
				// The scientist's dialog depends on whether any Life_Support_Machine has been
				// built.
				if (BuildingManager.instance.GetBuildingCount(BuildingType.Life_Support_Machine) == 0)
				{
					Dialog.instance.Display(139);
				}
				else
				{
					Dialog.instance.Display(147);
				}
			}
			else if (!Game.current.hasHiredAlf)
			{
				if (Game.current.hasTalkedToAlf)
				{
					Dialog.instance.Display(4);
				}
				else
				{
					Dialog.instance.Display(0);
				}
			}
			else if (Game.current.hasNewArrival)
			{
				Dialog.instance.Display(5);
			}
			else
			{
				Dialog.instance.Display(7);
			}
		}
		else if (boatType == BoatType.Trader)
		{
			trader.Talk();
		}
	}

	/// <summary>
	/// Linear search by reference. A boat missing from settlerBoats, for example after leave
	/// removed it, logs an error and maps onto slot 0.
	/// </summary>
	public int GetArrayIndexOfThisSettlerBoat()
	{
		for (int i = 0; i < Toolbox.instance.boatManager.settlerBoats.Count; i++)
		{
			if (this == Toolbox.instance.boatManager.settlerBoats[i])
			{
				return i;
			}
		}
		Debug.LogError("[Error]" + base.name + ": This is either not a settler boat or this settler boat was not correctly added to the list. Returning index of 0. May cause the wrong boat to be departed from pier.");
		return 0;
	}

	public void SetSubBoatType(SubBoatType subBoatType)
	{
		this.subBoatType = subBoatType;
		// The scrap pile shows only for Scrap; the trait icon stays hidden until activatePeople
		// decides whether to show it.
		scrapPile.SetActive(subBoatType == SubBoatType.Scrap);
		if ((bool)traitIcon)
		{
			traitIcon.gameObject.SetActive(false);
		}
	}

	public void activatePeople(BoatSettler[] settlers)
	{
		// Resets everything first: all persons and props are hidden and the wooden raft is the
		// default. The branch below then turns on only what the subtype needs.
		foreach (GameObject gameObject in persons)
		{
			gameObject.SetActive(false);
		}
		penguin.SetActive(false);
		chicken.SetActive(false);
		peacock.SetActive(false);
		whipChestGroup.SetActive(false);
		woodenRaft.SetActive(true);
		metalRaft.SetActive(false);
		seagullRaft.SetActive(false);
		seagullNest.SetActive(false);
		seagullCage.SetActive(false);
		parrotCage.SetActive(false);
		kewiCage.SetActive(false);
		if (subBoatType == SubBoatType.Penguin)
		{
			penguin.SetActive(true);
		}
		else if (subBoatType == SubBoatType.Parrot)
		{
		}
		else if (subBoatType == SubBoatType.Chicken)
		{
			chicken.SetActive(true);
			peacock.SetActive(true);
		}
		else if (subBoatType == SubBoatType.Seagulls)
		{
			woodenRaft.SetActive(false);
			seagullRaft.SetActive(true);
			seagullNest.SetActive(true);
		}
		else if (subBoatType == SubBoatType.GoldenSeagull)
		{
			woodenRaft.SetActive(false);
			seagullRaft.SetActive(true);
			seagullCage.SetActive(true);
		}
		else if (subBoatType == SubBoatType.PetParrot)
		{
			woodenRaft.SetActive(false);
			seagullRaft.SetActive(true);
			parrotCage.SetActive(true);
		}
		else if (subBoatType == SubBoatType.Kewi)
		{
			woodenRaft.SetActive(false);
			seagullRaft.SetActive(true);
			kewiCage.SetActive(true);
		}
		else if (subBoatType == SubBoatType.WhipChest)
		{
			whipChestGroup.SetActive(true);
		}
		else if (subBoatType == SubBoatType.Injured_Scientist)
		{
			woodenRaft.SetActive(false);
			metalRaft.SetActive(true);
		}
		else
		{
			// For an ordinary settler boat, settler j configures persons[j]. Example: three
			// settlers and one model after Awake, so settler 0 is applied, a warning is logged at
			// j = 1, and the loop stops.
			int num = settlers.Length;
			for (int j = 0; j < num; j++)
			{
				if (j < persons.Length)
				{
					Character component = persons[j].GetComponent<Character>();
					component.SetIsland((int)islandType);
					component.isMale = settlers[j].isMale;
					component.traitEffects.SetPermanentTraits(new List<Trait> { new Trait(settlers[j].traitType, settlers[j].traitLevel, false) });
					component.traitEffects.rig.SetSkinColor(settlers[j].skinColor);
					// There is one trait icon, so each configured settler overwrites it and the
					// last one wins. It shows only after Bloodlines research and when the trait
					// type is non-zero.
					if (Game.current.CheckIfHasResearched(ResearchType.Bloodlines) && (bool)traitIcon && settlers[j].traitType != 0)
					{
						traitIcon.Initialize(new Trait(settlers[j].traitType, settlers[j].traitLevel, false));
						traitIcon.gameObject.SetActive(true);
					}
					else if ((bool)traitIcon)
					{
						traitIcon.gameObject.SetActive(false);
					}
					persons[j].gameObject.SetActive(true);
					continue;
				}
				Debug.LogWarning("There are " + settlers.Length + " settlers but only " + persons.Length + " character models!\nCapping the number of displayed settlers to prevent IndexOutOfException error!");
				num = persons.Length;
				break;
			}
		}
	}

	private void Update()
	{
		// Fallback: takes dock point 0 and claims it only if no other boat holds it.
		if (dockPoint == null)
		{
			Debug.LogError("NullReferenceException: dockPoint is null at Boat.Update(), auto assigning!");
			dockPoint = Toolbox.instance.boatManager.dockPoints[0];
			if (dockPoint.boat == null)
			{
				dockPoint.boat = this;
			}
		}
		if (destinationPoint == null)
		{
			Debug.LogError("NullReferenceException: destinationPoint is null at Boat.Update(), auto assigning!");
			destinationPoint = Toolbox.instance.boatManager.destinationPoint;
		}
		// The target defaults to the dock, so both Arriving and Docked boats steer toward it.
		Transform position = dockPoint.transform;
		if (state == BoatState.Docked && boatType == BoatType.Trader)
		{
			// Only the master or a single-player game advances the timer, but every client
			// computes the fill from it. For example, 30 seconds out of a 60-second maximum gives
			// a fill of 0.5.
			if (PhotonManager.IsMasterOrSinglePlayer)
			{
				durationDocked += Time.deltaTime;
				if (durationDocked >= Toolbox.instance.traderManager.maxTraderDuration)
				{
					Toolbox.instance.tradePanel.Dismiss();
				}
			}
			blackClockFill.fillAmount = durationDocked / Toolbox.instance.traderManager.maxTraderDuration;
		}
		if (state == BoatState.Leaving)
		{
			position = destinationPoint;
		}
		base.transform.position = Vector3.MoveTowards(base.transform.position, position.position, speed * Time.deltaTime);
		// sqrMagnitude under 0.25 means within 0.5 units. The switch to Docked happens once,
		// because later frames find the state already Docked.
		if ((base.transform.position - position.position).sqrMagnitude < 0.25f)
		{
			if (state == BoatState.Arriving)
			{
				state = BoatState.Docked;
				reachedPier();
			}
			else if (state == BoatState.Leaving)
			{
				// Fishing_Village boats are only deactivated, so the object remains; all others go
				// through the boat manager's DestroyBoat.
				if (islandType == IslandType.Fishing_Village)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					Toolbox.instance.boatManager.DestroyBoat(this);
				}
			}
		}
	}

	/// <summary>
	/// Only the position is snapped and the state stays Arriving. The next Update finds the boat in
	/// range, sets Docked and calls reachedPier.
	/// </summary>
	public void DockImmediately()
	{
		base.transform.position = dockPoint.transform.position;
	}

	public void MakeScientistFaint()
	{
		metalRaft.GetComponentInChildren<Animator>().SetBool("isDead2", true);
	}

	public void reachedPier()
	{
		if (boatType == BoatType.Trader)
		{
			Logbook.instance.AddEntry(trader.traderData.traderName + " " + LoadMessageStrings.GetKey("arrived at the Lighthouse."), Chat.MessageType.Trader_Arrived);
		}
	}

	public void HideAllFishermen()
	{
		for (int i = 0; i < persons.Length; i++)
		{
			persons[i].SetActive(false);
		}
	}

	/// <summary>
	/// Hides each person whose index appears in the list; indexes outside persons never match. The
	/// speech button is then disabled so further clicks are ignored.
	/// </summary>
	public void empty(int[] settlerRecruitedIndexes)
	{
		for (int i = 0; i < persons.Length; i++)
		{
			for (int j = 0; j < settlerRecruitedIndexes.Length; j++)
			{
				if (i == settlerRecruitedIndexes[j])
				{
					persons[i].SetActive(false);
				}
			}
		}
		speechButton.interactable = false;
		speechButton.gameObject.SetActive(false);
	}

	public void leave()
	{
		state = BoatState.Leaving;
		speechButton.interactable = false;
		speechButton.gameObject.SetActive(false);
		if ((bool)traitIcon)
		{
			traitIcon.gameObject.SetActive(false);
		}
		// Turns the boat 180 degrees about the world Y axis before it heads for destinationPoint.
		base.transform.Rotate(new Vector3(0f, 180f, 0f), Space.World);
		if (boatType == BoatType.Settler)
		{
			// After removal, GetArrayIndexOfThisSettlerBoat on this boat falls back to 0.
			Toolbox.instance.boatManager.settlerBoats.Remove(this);
		}
		else if (boatType == BoatType.Trader)
		{
			Toolbox.instance.traderManager.traderArrivingButton.Hide();
		}
		if (subBoatType == SubBoatType.Seagulls)
		{
			seagullRaft.gameObject.SetActive(false);
		}
		// Freeing the dock point lets the next boat claim it.
		if (dockPoint != null)
		{
			dockPoint.boat = null;
		}
		else
		{
			Debug.LogError("Boat.dockPoint is null!");
		}
	}
}
