/*
 * Lets a signed-in, non-guest player rename themselves. A click checks the input field and passes
 * the text to PlayFabSubmitScore. That class later calls SetNameText on success or
 * FailedToUpdateNameCallback on error. Until then isChangingName stays true and blocks repeat
 * clicks.
 */
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChangeDisplayNameButton : MonoBehaviour
{
	public int minimumCharacterLength = 3;

	private string newName = "";

	public TMP_InputField nameInputField;

	public bool isChangingName;

	private SignInPanel signInPanel;

	private void OnEnable()
	{
		// Refills the field with the cached name each time the object is enabled, so unsaved edits
		// are discarded.
		signInPanel = Object.FindObjectOfType<SignInPanel>();
		nameInputField.text = LoginPlayFab.displayName;
	}

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(delegate
		{
			ChangeName();
		});
	}

	private void ChangeName()
	{
		if (!LoginPlayFab.isLoggedInAndNotGuest)
		{
			PopupBox.instance.OpenPopup("Sign up to use your own name!", "Error", "Okay", "", "", 1f, null, null);
			return;
		}
		if (isChangingName)
		{
			PopupBox.instance.OpenPopup("Changing name, please wait.", "", "Okay", "", "", 1f, null, null);
			return;
		}
		if (nameInputField.text.Length < minimumCharacterLength)
		{
			PopupBox.instance.OpenPopup($"Name must contain at least {minimumCharacterLength} characters", "", "Okay", "", "", 1f, null, null);
			return;
		}
		// Kept so that SetNameText can copy it into LoginPlayFab.displayName after the server
		// accepts the change.
		newName = nameInputField.text;
		Object.FindObjectOfType<PlayFabSubmitScore>().SetAndSubmitDisplayName(newName);
		isChangingName = true;
	}

	public void SetNameText()
	{
		LoginPlayFab.displayName = newName;
		isChangingName = false;
	}

	public void FailedToUpdateNameCallback()
	{
		isChangingName = false;
	}
}
