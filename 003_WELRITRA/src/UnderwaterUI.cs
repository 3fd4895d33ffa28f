/*
 * Drives the underwater HUD. Every LateUpdate it counts buildings in the No_Power state, shows or
 * hides a low-power warning with that count and one such building's name, and a click on the
 * warning selects that building. Tick shows the power and pollution change from the previous tick
 * as signed text. A power gain is green and a pollution gain is red. Both texts are hidden until
 * power has ever been positive, and whenever showPowerGainText is off.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class UnderwaterUI : MonoBehaviour
{
	public TextMeshProUGUI powerGainedPerTickText;
	public TextMeshProUGUI pollutionGainedPerTickText;

	public PopupScript lowPowerWarningSign;
	TextMeshProUGUI lowPowerWarningSignText;

	[HideInInspector] public float powerPreviousTick;
	[HideInInspector] public float pollutionPreviousTick;
	[HideInInspector] public float powerGainedInPreviousTick;
	[HideInInspector] public float pollutionGainedInPreviousTick;

	bool hasEnergyBuildings;
	BuildingScript firstBuildingWithNoPower;

	void Start()
	{
		powerPreviousTick = Game.current.power;
		pollutionPreviousTick = Game.current.pollution;
		powerGainedPerTickText.text = pollutionGainedPerTickText.text = "";
		lowPowerWarningSignText = lowPowerWarningSign.GetComponentInChildren<TextMeshProUGUI>();
	}

	void LateUpdate()
	{
		var lowPowerBuildings = Toolbox.instance.buildingManager.buildings
			.Where(b =>
			{
				if (b.state == BuildingScript.BuildingState.No_Power)
				{
					// The filter records the match as a side effect; because Count() walks the
					// whole list, this ends as the last No_Power building.
					firstBuildingWithNoPower = b;
					return true;
				}

				return false;
			});

		var lowPowerCount = lowPowerBuildings.Count();
		// The warning stays hidden while the civilization panel is open, even when unpowered
		// buildings exist.
		lowPowerWarningSign.gameObject.SetActive(lowPowerCount > 0 && !CivilizationPanel.IsOpen);

		if (lowPowerCount > 0)
		{
			lowPowerWarningSign.body = string.Format(LoadMessageStrings.GetKey("{0} facilities have no power") + ":\n" + firstBuildingWithNoPower.data.displayName, lowPowerCount);
		}

		lowPowerWarningSignText.text = lowPowerCount.ToString();
	}

	public void ClickedLowPowerWarningSign()
	{
		BuildingManager.instance.SelectBuilding(firstBuildingWithNoPower);
	}

	[HideInInspector]
	public bool showPowerGainText = true;

	public void Tick()
	{
		powerPreviousTick = Game.current.power;
		// Changes strictly between -0.5 and 0.5 blank the text; for example, 0.3 shows nothing
		// while 0.5 shows "+" followed by the converted value.
		if (powerGainedInPreviousTick < 0.5f && powerGainedInPreviousTick > -0.5f)
			powerGainedPerTickText.text = "";
		else
			powerGainedPerTickText.text = (powerGainedInPreviousTick > 0f ? "+" : "") + Game.ConvertToString(powerGainedInPreviousTick);

		// The colour is set even when the text is blank, and zero counts as green.
		powerGainedPerTickText.color = (powerGainedInPreviousTick >= 0f ? Color.green : Color.red);

		// Once power has been positive, hasEnergyBuildings stays true for the lifetime of this
		// component.
		if (Game.current.power > 0)
			hasEnergyBuildings = true;

		pollutionPreviousTick = Game.current.pollution;
		if (pollutionGainedInPreviousTick < 0.5f && pollutionGainedInPreviousTick > -0.5f)
			pollutionGainedPerTickText.text = "";
		else
		{
			bool gainedPositive = pollutionGainedInPreviousTick > 0f;
			pollutionGainedPerTickText.text = (gainedPositive ? "+" : "") + Game.ConvertToString(pollutionGainedInPreviousTick);
			// Pollution colours are the reverse of power, and they change only when the text is
			// shown.
			pollutionGainedPerTickText.color = (gainedPositive ? Color.red : Color.green);
		}

		if (!hasEnergyBuildings || !showPowerGainText)
		{
			DisableTexts();
		}
	}

	public void DisableTexts()
	{
		powerGainedPerTickText.text = pollutionGainedPerTickText.text = "";
	}
}
