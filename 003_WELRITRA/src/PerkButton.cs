using UnityEngine;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// Button for one perk in the panel. It mirrors the perk's lock flags so the panel can read why it
/// is locked without going back to the perk.
/// </summary>
public class PerkButton : MonoBehaviour {
	public int index;
	public TMP_Text levelText;
	public Image circle;
	public Image icon;
	public GameObject lockBlocker;
	public Image autocastDot;
	public Image autolevelDot;
	public Perk skill;
	
	public bool isLocked {
		get; 
		private set;
	}

	public bool isLockedBecauseOfInsufficientDistance {
		get;
		private set;
	}

	public bool isLockedBecauseOfInsufficientAttribute {
		get;
		private set;
	}

	public bool isLockedBecauseOfChallengeIncomplete {
		get;
		private set;
	}

	public bool isLockedBecauseOfInsufficientAscensions {
		get;
		private set;
	}

	/// <summary>
	/// Subscribes to level-ups and skill point gains so the border colour stays current. The
	/// challenge hook is only added when an ascend scene exists.
	/// </summary>
	void Awake(){
		index = Toolbox.GetIndex(name);
		GetComponent<Button>().onClick.AddListener(ClickedBtn);
		Perks.instance.onLevelUpSpell += UpdateBorderColor;
		Inventory.instance.onAddItem += UpdateBorderColorIfOpen;

		if(AscendScene.instance != null) {
			AscendScene.instance.challengeUi.onChallengedClaimed += UpdateBorderColor;
		}
	}

	void OnEnable(){
		UpdateLevelTextAndAutocastDotVisibility();
	}

	/// <summary>
	/// Hidden perks turn the button off, but the blocker and border are still refreshed so they are
	/// right if it is shown later.
	/// </summary>
	public void SetSkill(Perk skill){
		this.skill = skill;
		icon.sprite = skill.icon;
		UpdateLevelTextAndAutocastDotVisibility();
		gameObject.SetActive(!skill.isHidden);
		UpdateBlockerActiveSelf();
		UpdateBorderColor();
	}
	/// <summary>
	/// Only skill point gains can change affordability here, and the refresh is skipped while the
	/// panel is closed.
	/// </summary>
	void UpdateBorderColorIfOpen(ItemType itemTypeGained) {
		if(itemTypeGained == ItemType.Skill_Point && Perks.instance.isOpen) {
			UpdateBorderColor();
		}
	}
	void UpdateBorderColor(){
		//If you do not have enough SP, show them as grey. We don't disable them in case they want to save up
		//We only check for sp in the first currency cost only, for now. This is because only the first cost cares about sp
		//while the other costs are items only.
		circle.color = Inventory.instance.getItemCount(skill.cost[0].itemType) < skill.spCost || skill.isLocked || skill.isMaxed
		? Color.grey 
		: Color.green; 
	}
	/// <summary>
	/// The lock reasons are copied at call time, so this must run again after any change that could
	/// unlock the perk.
	/// </summary>
	public void UpdateBlockerActiveSelf(){
		isLocked = skill.isLocked;
		isLockedBecauseOfInsufficientDistance = skill.isLockedBecauseOfInsufficientDistance;
		isLockedBecauseOfInsufficientAttribute = skill.isLockedBecauseOfInsufficientAttribute;
		isLockedBecauseOfChallengeIncomplete = skill.isLockedBecauseOfChallengeIncomplete;
		isLockedBecauseOfInsufficientAscensions = skill.isLockedBecauseOfInsufficientAscensions;
		lockBlocker.SetActive(isLocked);
	}
	/// <summary>
	/// Returns early until SetSkill has run, because OnEnable can fire before a perk is assigned.
	/// </summary>
	public void UpdateLevelTextAndAutocastDotVisibility(){
		if(skill == null) return;
		levelText.text = skill.baseLevel.ToString();
		levelText.color = skill.isMaxed ? Color.green : Color.white;
		//if MP cost is higher than max MP, make it red
		if(skill.baseLevel > 0 && Turtle.instance && skill.mpCost > Turtle.instance.mpBar.maxValue){
			levelText.color = Color.red;
			levelText.text = "!!!";
		}

		// Passives only show the autocast dot when the perk forces the autocast button to be
		// shown.
		autocastDot.gameObject.SetActive(skill.autocast && (!skill.isPassive || skill.forceShowAutocastButton));
		autolevelDot.gameObject.SetActive(skill.autoLevel);
	}

	void ClickedBtn(){
		PerkPanel.instance.SelectSkill(this);
	}
}
