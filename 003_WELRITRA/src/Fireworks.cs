using UnityEngine;

/// <summary>
/// One launcher scene object; Awake makes the latest instance the shared one.
/// </summary>
public class Fireworks : MonoBehaviour {
	public static Fireworks instance;
	public ParticleSystem fireworkPS;
	public GameObject activatableObj;
	public Transform camFocus;
	public FireworksPanel fireworksPanel;
    public MoveScript targetMoveScript;
    public AudioSource audioSource;
    
	public float cameraDuration = 5;
	float durationActive;

	public int maxPeople {
		get {
			bool hasResearch = Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Fireworks_Expert);
			return hasResearch ? 6 : 4;
		}
	}
	public int happinessGained {
		get {
			bool hasResearch = Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Festive_Fireworks);
			return hasResearch ? 8 : 5;
		}
	}

    private void Awake () {
		instance = this;
	}
	
	/// <summary>
	/// The orbit camera object switches off once cameraDuration has passed since launch.
	/// </summary>
	private void Update() {
		durationActive += Time.deltaTime;
		if (durationActive >= cameraDuration) {
			activatableObj.SetActive(false);
		}
	}

	/// <summary>
	/// Puts the timer at its limit so the next Update closes the camera view.
	/// </summary>
	public void EndFirework() {
		durationActive = cameraDuration;
	}

	BuildingScript lastSelectedLauncher;

	public void LaunchFireworkFromLastSelectedLauncher() {
		if (lastSelectedLauncher == null) {
			MessageScript.instance.DisplayMessageWithKey ("Select a firework launcher first!");
			return;
		}
		Toolbox.instance.infoPanel.SpecialInteraction (lastSelectedLauncher);
	}

	/// <summary>
	/// The count can go below zero; fireworksEffectiveness lowers the result for each missing
	/// firework.
	/// </summary>
	public void LaunchFirework(BuildingScript source) {
		lastSelectedLauncher = source;
		transform.position = source.CenterPosition;

		// this is to make the camera focus follow the player, cuz otherwise we still see the sky / weird angles in First Person Mode
		Vector3 camFocusEulerAngles = camFocus.transform.eulerAngles;
		camFocusEulerAngles.y = Camera.main.transform.eulerAngles.y;
		camFocus.transform.eulerAngles = camFocusEulerAngles;
        
		audioSource.Play();
        
        durationActive = 0;
		// next, the camera rotates around to orbit the firework launcher spot...
		activatableObj.SetActive(true);
		// next, emit firework...
		fireworkPS.Emit(1);

		Game.current.fireworksAvailable --;
		
		fireworksPanel.GainHappiness ();
		fireworksPanel.Open ();

		targetMoveScript.transform.localPosition = Vector3.zero;
		targetMoveScript.enabled = true;
		
		SettlerNotes.instance.AddEntry (
			LoadMessageStrings.GetKey ("Firework launched"), Chat.MessageType.Firework, 15);
	}

	/// <summary>
	/// Emits only the visual; no count, happiness or camera change.
	/// </summary>
	public void LaunchFireworksFromPlayer() {
		transform.position = Toolbox.instance.player.transform.position;
		fireworkPS.Emit(1);
	}

	/// <summary>
	/// fireworks can still be launched even when you don't have any to spare, but the fireworks won't be as good!
	/// </summary>
	public int fireworksEffectiveness {
		get {
			int effectiveness = 100;
			// Each firework below zero costs 10 percent: -3 gives 70. The floor is 10, reached at
			// -9 or lower.
			if (Game.current.fireworksAvailable < 0) {
				effectiveness = 100 + (Game.current.fireworksAvailable * 10);
			}
			if (effectiveness < 10) {
				effectiveness = 10;
			}
			return effectiveness;
		}
	}
}
