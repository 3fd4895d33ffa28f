/*
 * Shows which player started which research, with a progress bar and a percentage. ResearchManager
 * fills it through someoneStartedAResearch and hides it through hidePanel. These two calls also
 * turn the component on and off, so Update rebuilds the text only while the notification is shown.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResearchNotification : MonoBehaviour
{
	public RectTransform notification0;
	public RectTransform researchProgress;
	public Image icon;
	public TextMeshProUGUI notification0Text;

	/// <summary>
	/// Cached when the research starts, so Update can rebuild the text each frame without another
	/// lookup.
	/// </summary>
	private string playerName;
	private string researchName;
	private int researchIndex;

	public bool isOpen => notification0.gameObject.activeSelf;

	private void Awake()
	{
		if (notification0 != null)
			notification0.GetComponent<PopupScript>().body = LoadGeneralStrings.GetKey("ResearchTip");
	}

	public void someoneStartedAResearch(string playerName, int researchIndex)
	{
		this.playerName = playerName;
		this.researchIndex = researchIndex;

		var data = Toolbox.instance.researchManager.GetData((ResearchType)researchIndex);
		icon.sprite = data.icon;
		researchName = data.displayName;

		notification0.gameObject.SetActive(true);
		researchProgress.gameObject.SetActive(true);
		enabled = true;
	}

	public void hidePanel()
	{
		notification0.gameObject.SetActive(false);
		researchProgress.gameObject.SetActive(false);
		enabled = false;
	}

	private void Update()
	{
		var percentProgress = Toolbox.instance.researchManager.percentProgress(researchIndex);
		// Scales the bar horizontally by the 0–1 progress fraction after matching its width to the
		// notification, so a fraction of 1 fills the whole notification.
		researchProgress.transform.localScale =
			new Vector3(Game.current.researchProgress[researchIndex], 1f, 1f);
		researchProgress.sizeDelta =
			new Vector3(notification0.sizeDelta.x, researchProgress.sizeDelta.y);

		notification0Text.text = string.Format(LoadMessageStrings.GetKey("PlayerStartedResearchingX"),
			"<color=yellow>" + playerName + "</color>",
			"<color=#00ffff>" + researchName + "</color>")
		                         + " (" + percentProgress + "%)";
	}
}
