/*
 * Drives a DLC purchase button for Steam and Epic builds. Start hides it on other platforms, and
 * Update hides and disables it once DLCManager reports that the DLC is owned. A normal click opens
 * the store page in a browser or the launcher. A Shift-click opens the Steam overlay store or
 * starts an Epic Ecom checkout, whose callback marks the DLC as owned on success or shows the
 * result code in a popup.
 */
using Epic.OnlineServices;
using Epic.OnlineServices.Ecom;
using PlayEveryWare.EpicOnlineServices;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseDLCButton : MonoBehaviour
{
	[Header("Steam Settings")]
	private uint steamDLCPackageId = 0u;

	[Header("Epic Settings")]
	private string epicOfferId = "YOUR_EPIC_OFFER_ID";

	private string epicProductSlug = "wizard-island";

	private void Start()
	{
		// The listener is added before the platform check, so it is in place even when the object
		// gets hidden here.
		GetComponent<Button>().onClick.AddListener(ClickedButton);
		if (!Main.instance.gameData.isSteam && !Main.instance.gameData.isEpic)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
		if (DLCManager.isDlcOwned)
		{
			base.gameObject.SetActive(value: false);
			// Disabling the component stops this check from running on later frames.
			base.enabled = false;
		}
	}

	private void ClickedButton()
	{
		if (Game.isHoldingShift)
		{
			OnPurchaseButtonClick();
		}
		else
		{
			OpenExternalStorePage();
		}
	}

	public void OnPurchaseButtonClick()
	{
		// A Steam build whose SteamManager isn't initialized falls through to the Epic check, and
		// then to the warning.
		if (Main.instance.gameData.isSteam && SteamManager.Initialized)
		{
			SteamFriends.ActivateGameOverlayToStore(new AppId_t(steamDLCPackageId), EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
			Debug.Log("Opening Steam Store for DLC: " + steamDLCPackageId.ToString());
		}
		else if (Main.instance.gameData.isEpic)
		{
			PurchaseOnEpic(epicOfferId);
		}
		else
		{
			Debug.LogWarning("No Store SDK detected. Check your Scripting Define Symbols.");
		}
	}

	private void PurchaseOnEpic(string offerId)
	{
		// True when the manager has a valid local Epic user ID; it only decides whether the popups
		// below are shown.
		bool flag = EOSManager.Instance.GetLocalUserId() != null && EOSManager.Instance.GetLocalUserId().IsValid();
		Debug.Log("isLoggedIntoAuth:" + flag);
		EpicAccountId epicAccountId = EOSManager.Instance.GetLocalUserId();
		Debug.Log("Try to puchase DLC on Epic for LocalUserId:" + epicAccountId);
		// With no valid local ID, falls back to the ID cached on EOSSanityCheck, or logs an error
		// when that is also null.
		if (epicAccountId == null || !epicAccountId.IsValid())
		{
			if (EOSSanityCheck.instance.epicAccountId == null)
			{
				Debug.LogError("EOSSanityCheck.instance.epicAccountId IS NULL?!??! WTH");
				if (!flag)
				{
					PopupBox.instance.OpenPopup("User not logged in", "Failed to open EOS Overlay", "Okay", "", "", 1f, null, null);
				}
			}
			else
			{
				Debug.LogWarning("using backup ID from EOSSanityCheck:" + EOSSanityCheck.instance.epicAccountId);
				epicAccountId = EOSSanityCheck.instance.epicAccountId;
				if (!flag)
				{
					PopupBox.instance.OpenPopup("User needs account ID from cache:\n" + epicAccountId, "Failed to open EOS Overlay", "Okay", "", "", 1f, null, null);
				}
			}
		}
		EcomInterface ecomInterface = EOSManager.Instance.GetEOSPlatformInterface().GetEcomInterface();
		// One checkout entry is built for the given offer ID, and the result arrives later in the
		// callback.
		CheckoutOptions options = new CheckoutOptions
		{
			LocalUserId = EOSManager.Instance.GetLocalUserId(),
			Entries = new CheckoutEntry[1]
			{
				new CheckoutEntry
				{
					OfferId = (Utf8String)offerId
				}
			}
		};
		ecomInterface.Checkout(ref options, null, delegate(ref CheckoutCallbackInfo data)
		{
			// On success the DLC is recorded as owned through DLCManager, which lets Update hide
			// this button; any other result code is shown to the player.
			if (data.ResultCode == Result.Success)
			{
				Debug.Log("Epic Purchase Complete!");
				DLCManager.SetDlcOwnedOnEpic();
			}
			else
			{
				PopupBox.instance.OpenPopup(data.ResultCode.ToString(), "Failed to checkout", "Okay", "", "", 1f, null, null);
			}
		});
	}

	/// <summary>
	/// Opens the Steam store page for the stored ID, or the Epic launcher's store page for the
	/// product slug; other platforms do nothing.
	/// </summary>
	public void OpenExternalStorePage()
	{
		if (Main.instance.gameData.isSteam)
		{
			Application.OpenURL($"https://store.steampowered.com/app/{steamDLCPackageId}");
		}
		else if (Main.instance.gameData.isEpic)
		{
			Application.OpenURL("com.epicgames.launcher://store/p/" + epicProductSlug);
		}
	}
}
