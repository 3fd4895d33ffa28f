/*
 * A sign-in and sign-up form that checks the email and password fields, then passes them to
 * LoginPlayFab. LoginPlayFab closes this panel when the request succeeds. Opening the panel brings
 * it to the front and closes the save file manager.
 */
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SignInPanel : MonoBehaviour
{
	[Header("UI Components")]
	public LoginPlayFab loginPlayfab;

	public GameObject popup;

	public TMP_InputField emailInputField;

	public TMP_InputField passwordInputField;

	public Toggle autoSignInToggle;

	public Button signUpButton;

	public Button signInButton;

	public bool isOpen => popup.activeSelf;

	public void OpenSignInPanel()
	{
		popup.SetActive(true);
		// Moving it to the last sibling draws it above the other children of its parent.
		base.transform.SetAsLastSibling();
		if (CanvasGlobal.instance.savefileManager.isOpen)
		{
			CanvasGlobal.instance.savefileManager.Close();
		}
	}

	private void Start()
	{
		signUpButton.onClick.AddListener(delegate
		{
			ClickedSignUp();
		});
		signInButton.onClick.AddListener(delegate
		{
			ClickedSignIn();
		});
		// Prefills the email that LoginPlayFab stored at the last non-guest login attempt.
		emailInputField.text = PlayerPrefs.GetString("email", "");
	}

	/// <summary>
	/// Tab moves focus between the two fields; it does nothing when neither field has focus.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Tab))
		{
			if (emailInputField.isFocused)
			{
				passwordInputField.Select();
			}
			else if (passwordInputField.isFocused)
			{
				emailInputField.Select();
			}
		}
	}

	public void ClickedSignIn()
	{
		// Sign-in shows the same popup for every check that fails, while sign-up below shows a
		// separate popup for each case.
		if (emailInputField.text == "")
		{
			PopupBox.instance.OpenPopup(30);
			return;
		}
		if (passwordInputField.text == "")
		{
			PopupBox.instance.OpenPopup(30);
			return;
		}
		// The password must be 6 to 100 characters long, ends included; for example, 5 or 101
		// characters is rejected before any request is sent.
		if (passwordInputField.text.Length < 6 || passwordInputField.text.Length > 100)
		{
			PopupBox.instance.OpenPopup(30);
			return;
		}
		loginPlayfab.LoginUser(emailInputField.text, passwordInputField.text);
	}

	public void ClickedSignUp()
	{
		if (emailInputField.text == "")
		{
			PopupBox.instance.OpenPopup(16);
			return;
		}
		if (passwordInputField.text == "")
		{
			PopupBox.instance.OpenPopup(17);
			return;
		}
		if (passwordInputField.text.Length < 6 || passwordInputField.text.Length > 100)
		{
			PopupBox.instance.OpenPopup(18);
			return;
		}
		loginPlayfab.RegisterUser(emailInputField.text, passwordInputField.text);
	}

	public void ToggleShowPassword()
	{
		// Switches between masked and plain text, and ForceLabelUpdate redraws the current text in
		// the new mode.
		passwordInputField.contentType = ((passwordInputField.contentType == TMP_InputField.ContentType.Password) ? TMP_InputField.ContentType.Standard : TMP_InputField.ContentType.Password);
		passwordInputField.ForceLabelUpdate();
	}

	public void Close()
	{
		popup.SetActive(false);
	}
}
