/*
 * Copies localized title and body strings into a popup. Start subscribes to each assigned
 * LocalizeStringEvent's update callback, so that a change of text rewrites popup.title or
 * popup.body, and it also fetches the current text once.
 */
using UnityEngine;
using UnityEngine.Localization.Components;

public class SetLocalizePopupEvent : MonoBehaviour
{
	public LocalizeStringEvent localizedStringEventTitle;

	public LocalizeStringEvent localizedStringEventBody;

	public PopupScript popup;

	private void Start()
	{
		if (localizedStringEventTitle != null)
		{
			localizedStringEventTitle.OnUpdateString.AddListener(OnStringChangedSetTitle);
		}
		if (localizedStringEventBody != null)
		{
			localizedStringEventBody.OnUpdateString.AddListener(OnStringChangedSetBody);
		}
		// The one-time fetch is skipped in fast play mode and needs Main.instance to exist; either
		// event may be left unassigned.
		if (localizedStringEventTitle != null && !Main.instance.enterPlayModeData.isFastPlayMode)
		{
			OnStringChangedSetTitle(localizedStringEventTitle.StringReference.GetLocalizedString());
		}
		if (localizedStringEventBody != null && !Main.instance.enterPlayModeData.isFastPlayMode)
		{
			OnStringChangedSetBody(localizedStringEventBody.StringReference.GetLocalizedString());
		}
	}

	private void OnStringChangedSetTitle(string newTitle)
	{
		popup.title = newTitle;
	}

	private void OnStringChangedSetBody(string newBody)
	{
		popup.body = newBody;
	}
}
