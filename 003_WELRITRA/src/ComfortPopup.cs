/*
 * Fills the comfort help popup. The comfort name replaces the [comfortStr] marker once at start,
 * and the per-minute line is rebuilt from CafeManager every frame.
 */
using UnityEngine;
using TMPro;

public class ComfortPopup : MonoBehaviour
{
	public TextMeshProUGUI comfortAboutText;
	public TextMeshProUGUI comfortPerMinText;

	void Start()
	{
		comfortAboutText.text = comfortAboutText.text.Replace("[comfortStr]", CafeManager.instance.comfortStr);
	}

    void Update()
    {
		comfortPerMinText.text = string.Format("Your furnitures give {0} {1}:\n+{2} <sprite name=Material> / min", CafeManager.instance.comfort, CafeManager.instance.comfortStr, CafeManager.instance.materialsPerMin);
    }
}
