/*
 * Switches the lighthouse between its abandoned and repaired states, with the repaired state
 * stored in Game.current.fixedLighthouse. Start applies the repaired look, or else shows the
 * repair cost and the abandoned model. Day and night events toggle the light only once the
 * lighthouse is repaired. Player trigger colliders show the repair button, and fixLighthouse
 * records the repair, swaps the models and lights the lamp if it is night.
 */
using TMPro;
using UnityEngine;

public class Lighthouse : MonoBehaviour
{
    public GameObject abandonedLighthouse;
    public GameObject lighthouse;

    public FixLighthouseButton fixLightHouseButton;
    public GameObject fixLightHouseButtonParent;
    public TextMeshProUGUI costText;
    public SphereCollider sphereColliderTrigger;

    public BoxCollider transparentBoxCollider;
    public GameObject lightParent;

    int triggersEntered = 0;

	private void Start()
	{
        if (Game.current.fixedLighthouse)
		{
            fixLighthouse(); 
		}
		else
		{
            // The cost is the number followed by the sprite text that Item.GetSprite returns for
            // iron bars.
            costText.text = fixLightHouseButton.repairSteelCost.ToString()+" "+Item.GetSprite(ItemType.Iron_Bar);
            lightParent.SetActive(false);
            abandonedLighthouse.SetActive(true);
            lighthouse.SetActive(false);
		}

        // Subscribed in both branches. The handlers check the flag, so nothing lights until the
        // lighthouse is repaired.
        Toolbox.instance.sun.onSetNight += TurnOnLight;
        Toolbox.instance.sun.onSetDay += TurnOffLight;
    }

	void TurnOnLight()
	{
        if (Game.current.fixedLighthouse)
		{
            lightParent.SetActive(true);
		}
	}

	void TurnOffLight()
	{
        if (Game.current.fixedLighthouse)
		{
            lightParent.SetActive(false);
		}
    }

	void OnTriggerEnter(Collider other)
	{
        if (other.CompareTag("Player"))
		{
            fixLightHouseButton.SetActive(true);
            // A counter, because several Player-tagged colliders can overlap the trigger. For
            // example, two enters then one exit leaves a count of 1, and the button stays visible.
            triggersEntered++;
        }
	}

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            triggersEntered--;
            // The button hides only when the count drops to 0 or below.
            if (triggersEntered <= 0)
            {
                fixLightHouseButton.SetActive(false);
            }
        }
    }

    public void SetAllowTransparency(bool allowTransparency)
	{
        transparentBoxCollider.enabled = allowTransparency;
	}

	public void fixLighthouse()
	{
        Game.current.fixedLighthouse = true;
        // Disables the trigger so the repair button stops reappearing after the repair.
        sphereColliderTrigger.enabled = false;
        fixLightHouseButtonParent.SetActive(false);

        abandonedLighthouse.SetActive(false);
        lighthouse.SetActive(true);

        fixLightHouseButton.SetActive(false);

        // The repair may happen at night, after onSetNight has already fired, so the light is
        // switched on here.
        if (!Toolbox.instance.sun.isDay)
		{
            lightParent.SetActive(true);
        }

        // Reselects the building when it is the current selection, so the selection reflects the
        // repaired state.
        if (Toolbox.instance.buildingManager.selectedBuilding == GetComponent<BuildingScript>())
		{
            Toolbox.instance.buildingManager.ReselectSelectedBuilding();
        }
	}
}
