/*
 * Handles email sign-up and login with PlayFab and keeps the session state that other scripts read
 * through statics. Each request sets isLoggingIn, which blocks repeat calls until the success or
 * error callback clears it. Success stores the ticket and ids, and for real accounts it closes the
 * sign-in panel and shows the id. Login success also fires onLogin, which TitleData subscribes to.
 * Errors map known PlayFab codes to numbered popups.
 */
using NaughtyAttributes;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;

public class LoginPlayFab : MonoBehaviour
{
	public delegate void OnLogin();

	public SignInPanel signInPanel;

	public GameObject loadingScreen;

	/// <summary>
	/// Starts true, so the player counts as a guest until a non-guest login or a registration
	/// succeeds.
	/// </summary>
	public static bool isGuest = true;

	[Header("Optional Texts")]
	public TextMeshProUGUI playfabIdText;

	public TextMeshProUGUI text;

	[ReadOnly]
	public string sessionTicket;

	public static string playfabId;

	public static string displayName;

	[ReadOnly]
	public string entityId;

	public OnLogin onLogin;

	public static bool isLoggedIn { get; private set; }

	/// <summary>
	/// Account features check this instead of isLoggedIn, because a guest session also counts as
	/// logged in.
	/// </summary>
	public static bool isLoggedInAndNotGuest => isLoggedIn && !isGuest;

	public bool isLoggingIn { get; private set; }

	/// <summary>
	/// Runs at startup before scenes load, so the statics start fresh even when domain reload is
	/// turned off in the editor.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
	private static void ResetStaticVars()
	{
		isLoggedIn = false;
		isGuest = true;
		playfabId = "";
	}

	/// <summary>
	/// Shows the id again when a new scene's instance starts while a real account is already signed
	/// in.
	/// </summary>
	private void Start()
	{
		if (isLoggedInAndNotGuest)
		{
			ShowPlayfabId();
		}
	}

	public void RegisterUser(string email, string password)
	{
		if (isLoggedInAndNotGuest)
		{
			MessageScript.instance.DisplayMessageWithKey("You are already logged in", "", "", 2f);
			return;
		}
		if (isLoggingIn)
		{
			MessageScript.instance.DisplayMessageWithKey("Logging in, please wait.", "", "", 2f);
			return;
		}
		isLoggingIn = true;
		RegisterPlayFabUserRequest registerPlayFabUserRequest = new RegisterPlayFabUserRequest();
		registerPlayFabUserRequest.TitleId = PlayFabSettings.TitleId;
		registerPlayFabUserRequest.Email = email;
		registerPlayFabUserRequest.Password = password;
		registerPlayFabUserRequest.RequireBothUsernameAndEmail = false;
		PlayFabClientAPI.RegisterPlayFabUser(registerPlayFabUserRequest, OnRegisterPlayFabSuccess, OnLoginError);
	}

	public void LoginUser(string email, string password)
	{
		if (isLoggedInAndNotGuest)
		{
			MessageScript.instance.DisplayMessageWithKey("You are already logged in", "", "", 2f);
			return;
		}
		if (isLoggingIn)
		{
			MessageScript.instance.DisplayMessageWithKey("Logging in, please wait.", "", "", 2f);
			return;
		}
		// The guest login neither shows the loading screen nor saves its email; real emails go to
		// PlayerPrefs so that SignInPanel can prefill the field.
		if ((bool)loadingScreen && email != "guest@guest.com")
		{
			loadingScreen.SetActive(true);
		}
		isLoggingIn = true;
		LoginWithEmailAddressRequest loginWithEmailAddressRequest = new LoginWithEmailAddressRequest();
		loginWithEmailAddressRequest.TitleId = PlayFabSettings.TitleId;
		loginWithEmailAddressRequest.Email = email;
		loginWithEmailAddressRequest.Password = password;
		if (email != "guest@guest.com")
		{
			PlayerPrefs.SetString("email", email);
		}
		PlayFabClientAPI.LoginWithEmailAddress(loginWithEmailAddressRequest, OnPlayFabLoginSuccess, OnLoginError);
	}

	private void OnRegisterPlayFabSuccess(RegisterPlayFabUserResult response)
	{
		sessionTicket = response.SessionTicket;
		playfabId = response.PlayFabId;
		entityId = response.EntityToken.Entity.Id;
		isLoggedIn = true;
		// Registration clears isGuest directly, without the id check used at login, and unlike
		// login it does not invoke onLogin.
		isGuest = false;
		isLoggingIn = false;
		PopupBox.instance.OpenPopup(9);
		if ((bool)loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
		if ((bool)signInPanel)
		{
			signInPanel.Close();
		}
		ShowPlayfabId();
	}

	private void ShowPlayfabId()
	{
		print("ShowPlayFabId");
		if ((bool)text && text.GetComponent<LocalizeStringEvent>() != null)
		{
			text.GetComponent<LocalizeStringEvent>().StringReference.SetReference(LoadLocalizedStrings<LoadGeneralStrings>.instance.stringTableCollectionName, "Logged In");
		}
		if ((bool)playfabIdText)
		{
			playfabIdText.text = playfabId;
		}
	}

	private void OnPlayFabLoginSuccess(LoginResult response)
	{
		sessionTicket = response.SessionTicket;
		playfabId = response.PlayFabId;
		entityId = response.EntityToken.Entity.Id;
		isLoggedIn = true;
		// A login whose id equals this fixed value counts as a guest, which skips the popup, the
		// id display and the panel close below.
		isGuest = playfabId == "33BF804177E343E4";
		isLoggingIn = false;
		if ((bool)loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
		if (!isGuest)
		{
			PopupBox.instance.OpenPopup(39);
			ShowPlayfabId();
			if ((bool)signInPanel)
			{
				signInPanel.Close();
			}
		}
		// Fires for guest and real logins alike.
		onLogin?.Invoke();
	}

	private void OnLoginError(PlayFabError error)
	{
		isLoggingIn = false;
		Debug.LogError("LoginPlayFab.cs - Login fail:\n" + error.Error.ToString() + "\n" + error.ErrorMessage);
		// ServiceUnavailable shows no popup. Codes not listed here fall through to a generic popup
		// with the raw message.
		if (error.Error == PlayFabErrorCode.InvalidEmailOrPassword)
		{
			PopupBox.instance.OpenPopup(30);
		}
		else if (error.Error != PlayFabErrorCode.ServiceUnavailable)
		{
			if (error.Error == PlayFabErrorCode.InvalidEmailAddress)
			{
				PopupBox.instance.OpenPopup(32);
			}
			else if (error.Error == PlayFabErrorCode.EmailAddressNotAvailable)
			{
				PopupBox.instance.OpenPopup(32);
			}
			else if (error.Error == PlayFabErrorCode.InvalidPassword)
			{
				PopupBox.instance.OpenPopup(33);
			}
			else if (error.Error == PlayFabErrorCode.InvalidUsername)
			{
				PopupBox.instance.OpenPopup(34);
			}
			else if (error.Error == PlayFabErrorCode.NameNotAvailable)
			{
				PopupBox.instance.OpenPopup(35);
			}
			else if (error.Error == PlayFabErrorCode.ProfaneDisplayName)
			{
				PopupBox.instance.OpenPopup(36);
			}
			else if (error.Error == PlayFabErrorCode.AccountNotFound)
			{
				PopupBox.instance.OpenPopup(37);
			}
			else if (error.Error == PlayFabErrorCode.UsernameNotAvailable)
			{
				PopupBox.instance.OpenPopup(38);
			}
			else
			{
				PopupBox.instance.OpenPopup(error.ErrorMessage, error.Error.ToString() ?? "", LoadGeneralStrings.GetKey("Back"), "", "", 1f, null, null);
			}
		}
		// Hidden on every error, so a failed request does not leave the loading screen showing.
		if ((bool)loadingScreen)
		{
			loadingScreen.SetActive(false);
		}
	}
}
