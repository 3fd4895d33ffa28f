/*
 * Updates a travel progress strip every frame from the boathouse's rogue boat. A boat glow moves
 * between two pins, and a dotted line fills in proportion to the distance covered toward the next
 * encounter. The main text and a tutorial hint change with the boat's state. The boat reference
 * and the line's full width are captured in Start, so Update depends on Start having run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DistancePanel : MonoBehaviour
{
  private RogueBoat rogueBoat;


  public Button button;
  public TMP_Text distanceText;
  public TMP_Text tutorialText;
  public RectTransform dottedLineFillRect;
  public RectTransform leftPin;
  public RectTransform rightPin;
  public RectTransform boatIcon;
  public RectTransform boatIconGlowRectTransform;
  public Image boatIconGlow;
  private float originalDottedLineRectWidth;

  void Start()
  {
    button.onClick.AddListener(ClickedBtn);
    rogueBoat = Boathouse.instance.rogueBoat;
    // The width set in the layout counts as 100%, and the fill is scaled from it each frame.
    originalDottedLineRectWidth = dottedLineFillRect.sizeDelta.x;
  }

  void Update()
  {
    float dist = rogueBoat.currentPathDistanceTravelled;
    float total = rogueBoat.totalDistanceToNextEncounter;
    // Guards against a zero total. Example: 3 of 12 travelled gives 0.25, and pins at x -200 and
    // 200 put the glow at -100.
    float percentage = total > 0 ? dist / total : 0;

    float leftPinToRightPinDist = rightPin.localPosition.x - leftPin.localPosition.x;
    boatIconGlowRectTransform.localPosition = new Vector3(leftPin.localPosition.x + percentage * leftPinToRightPinDist, boatIconGlowRectTransform.localPosition.y, boatIconGlowRectTransform.localPosition.z);
    boatIconGlow.enabled = rogueBoat.isBoatMoving;
    dottedLineFillRect.sizeDelta = new Vector2(percentage * originalDottedLineRectWidth, dottedLineFillRect.sizeDelta.y);

    bool showTutorial = false;

    // Branches are tried in order, so combat text takes priority over the fishing timer; in the
    // last branch the distance text keeps its previous contents.
    if (!rogueBoat.isEncounterOngoing)
    {
      distanceText.text = rogueBoat.totalDistanceTravelled.ToString("0.00") + "<size=50%>km</size>";
      distanceText.color = rogueBoat.isBoatMoving ? Color.white : Color.grey;

      // The moving-boat hint appears only until three encounters have been beaten.
      if (Game.current.encountersBeaten < 3 && rogueBoat.isBoatMoving)
      {
        tutorialText.text = LoadBoathouseStrings.GetKey("Your boat automatically moves after you set a destination.");
        showTutorial = true;
      }
    }
    else if (rogueBoat.isCurrentlyInCombat)
    {
      distanceText.text = $"{TD.instance.enemyManager.enemiesKilledThisWave}/{TD.instance.enemyManager.totalEnemiesThisWave}";
      tutorialText.text = LoadBoathouseStrings.GetKey("Defeat all enemies to proceed.");
      showTutorial = true;
    }
    else if (rogueBoat.currentEncounterType == EncounterType.Fishing)
    {
      distanceText.text = $"<sprite name=Time> {rogueBoat.encounterDurationLeft.ToString("F0")}<size=50%>s</size>";
      tutorialText.text = LoadBoathouseStrings.GetKey("Fishes are appearing around the boat. Catch as many as you can!");
      showTutorial = true;
    } else if (!rogueBoat.isEnginesOn)
    {
      tutorialText.text = LoadBoathouseStrings.GetKey("You stopped your boat.");
      showTutorial = true;
    }

    // Hides the hint's parent panel whenever no branch set a hint.
    tutorialText.transform.parent.gameObject.SetActive(showTutorial);
  }

  void ClickedBtn()
  {
  }
}
