/*
 * Binds one toggle to one equip type in the auto-dismantle filter; the toggle is on when the type
 * is absent from Game.current.autoDismantleExclusions.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EquipFilterToggle : MonoBehaviour
{
	public Toggle toggle;
	public TMP_Text text;
	public EquipType equipType;
	public AutoDismantleFilterPanel autoDismantleFilterPanel;

	void Awake()
	{
		int index = Toolbox.GetIndex(name);
		equipType = (EquipType)index;

		toggle.isOn = !Game.current.autoDismantleExclusions.Contains(equipType);
		text.text = Equip.GetTypeString(equipType);
		toggle.onValueChanged.AddListener(ApplyChanges);
	}

	/// <summary>
	/// The new value is not passed on; the panel's ApplyChanges is called without it.
	/// </summary>
	void ApplyChanges(bool isOn)
	{
		autoDismantleFilterPanel.ApplyChanges();
	}
}
