/*
 * Keeps one persistent Epic Online Services helper for Epic builds. Awake destroys any later
 * duplicate, and non-Epic builds destroy the object in Start. Start reports whether the EOS
 * platform is ready. Unless both the Epic account id and the product user id are already valid, it
 * begins a two-stage login. The auth login leads to a Connect login, which on success checks DLC
 * ownership and on an unknown user creates a Connect user. Achievement queries and unlocks rely on
 * the ids stored by that chain.
 */
using UnityEngine;
using PlayEveryWare.EpicOnlineServices;
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;
using Epic.OnlineServices.Auth; // Required for Credentials and Login
using TMPro;
using UnityEngine.UI;
using System;


public class EOSSanityCheck : MonoBehaviour
{
    public static EOSSanityCheck instance;

    private Epic.OnlineServices.Platform.PlatformInterface platform;

    public TMP_Text debugText, debugText2;
    public static bool IsDlcOwned;


    void Awake()
    {
        // A second instance destroys itself and returns early, so the first instance stays the
        // static one.
        if(instance!=null){
            Destroy(gameObject);
            return;
        }
        instance = this;
        debugText= debugText2 =null;
    }

    void Start()
    {
        // The Epic check happens in Start. An Epic build keeps the object across scene loads, and
        // any other build removes it here.
        if(!Main.instance.gameData.isEpic){
            Destroy(gameObject);
            return;
        }else{
            DontDestroyOnLoad(gameObject);
        }
        // A null platform interface only changes the log and status text. Login is still attempted
        // below either way.
        if (EOSManager.Instance.GetEOSPlatformInterface() != null) {
            Debug.Log("EOS SDK is initialized and ready.");
            if (debugText != null) {
                debugText.text = ($"EOS init");
                debugText.color = Color.white;
            }

        } else {
            Debug.LogError("EOS SDK is NOT initialized.");
            if (debugText != null) {
                debugText.text = ($"EOS failed!");
                debugText.color = Color.red;
            }
        }

        // Login is skipped only when both ids are non-null and IsValid. If either one fails, the
        // full auth then Connect sequence runs.
        if ((EOSManager.Instance.GetLocalUserId() != null && EOSManager.Instance.GetLocalUserId().IsValid())
        && (EOSManager.Instance.GetProductUserId() != null && EOSManager.Instance.GetProductUserId().IsValid()))
        {
            Debug.Log("Fully logged in!");
        }
        else
        {
            LoginEOS();
        }
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Tilde) && debugText != null){
            debugText.gameObject.SetActive(!debugText.gameObject.activeSelf);
        }
    }

    private string productId = "YOUR_EOS_PRODUCT_ID";
    private string dlcAudienceItemId = "YOUR_DLC_AUDIENCE_ITEM_ID";
    void OnApplicationQuit(){
        if(platform != null)
            platform.Release();
    }
    void LoginEOS()
    {
        exchangeCode = GetExchangeCodeFromCommandLine();
        // Null and empty codes are treated alike. The log records only whether a code exists, not
        // its value.
        bool hasExchangeCode = !string.IsNullOrEmpty(exchangeCode);
        Debug.Log("exchangeCode: "+(hasExchangeCode ? "<redacted>" : "none"));
        if(debugText2!=null)debugText2.text = "ExchangeCode:"+exchangeCode;

        LoginOptions options = new LoginOptions
        {
            Credentials = new Credentials
            {
                //for normal login (mostly in editor) without exchange code use account portal credential to login without detail. user must test with their own epic account however.
                
                //steam seamless way
                Type = hasExchangeCode && !Application.isEditor ? LoginCredentialType.ExchangeCode : LoginCredentialType.AccountPortal,
                Token = hasExchangeCode ? exchangeCode : null
            },
            ScopeFlags = AuthScopeFlags.BasicProfile
        };
        Debug.Log($"Attempting login with Type: {options.Credentials.Value.Type} and Token length: {options.Credentials.Value.Token?.Length ?? 0}");

        // The login is asynchronous and its result arrives in OnLoginComplete. Nothing after this
        // call can assume a logged-in user.
        EOSManager.Instance.GetEOSAuthInterface().Login(ref options, null, OnLoginComplete);
    }
    string GetExchangeCodeFromCommandLine()
    {
        string[] args = System.Environment.GetCommandLineArgs();
        foreach (string arg in args)
        {
            // The prefix match ignores case, and the value is the text after the first '='. For
            // example, "-AUTH_PASSWORD=abc" gives "abc", and "-AUTH_PASSWORD=" gives an empty
            // string, which LoginEOS treats as no code.
            if (arg.StartsWith("-AUTH_PASSWORD=", StringComparison.OrdinalIgnoreCase))
            {
                string[] split = arg.Split('=');
                if (split.Length > 1)
                {
                    return split[1];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Set only by a successful auth login. It is later passed to the Connect login and the
    /// ownership query.
    /// </summary>
    public EpicAccountId epicAccountId { get; private set; }
    void OnLoginComplete(ref LoginCallbackInfo data)
    {
        if (data.ResultCode == Result.Success)
        {
            // On success the Epic account id is stored and handed to EOSManager's Connect login.
            // That login's callback is forwarded to OnConnectLoginComplete.
            epicAccountId = data.LocalUserId;
            Debug.Log("Auth Login successful! Connecting to Connect Interface...");
            if (debugText != null)
            {
                debugText.text = ($"{epicAccountId} | {productUserId}\nEOS init & logged in");
                debugText.color = Color.green;
            }

            EOSManager.Instance.StartConnectLoginWithEpicAccount(epicAccountId, (Epic.OnlineServices.Connect.LoginCallbackInfo connectData) =>
            {
                OnConnectLoginComplete(ref connectData);
            });
        }
        else {
            // A failed auth login ends the chain here, so no Connect login or DLC check follows.
            Debug.LogError($"Auth Login failed: {data.ResultCode}");
            if (debugText != null){
                debugText.text = ($"EOS init, but failed to login");
                debugText.color = Color.yellow;
            }
        }

    }
    
    private Epic.OnlineServices.ProductUserId productUserId;
    private string exchangeCode="";
    /// <summary>
    /// There are three outcomes. Success stores the product user id and checks DLC ownership.
    /// InvalidUser creates a Connect user from the continuance token. Any other result is only
    /// logged.
    /// </summary>
    void OnConnectLoginComplete(ref Epic.OnlineServices.Connect.LoginCallbackInfo data)
    {
        if (data.ResultCode == Result.Success)
        {
            productUserId = data.LocalUserId;
            Debug.Log($"Connect Login Success! PUID: {productUserId}");
            if (debugText != null)
            {
                debugText.text = ($"{epicAccountId} | {productUserId}\nEOS init & logged in");
                debugText.color = Color.green;
            }
            CheckIfDLCIsOwned(dlcAudienceItemId, epicAccountId);
        }
        else if (data.ResultCode == Epic.OnlineServices.Result.InvalidUser)
        {
            Debug.Log("User not found in Connect, creating new user...");
            var createOptions = new Epic.OnlineServices.Connect.CreateUserOptions {
                ContinuanceToken = data.ContinuanceToken
            };

            // Only a successful creation stores the new id. The DLC check runs only from the
            // direct success branch above.
            EOSManager.Instance.GetEOSPlatformInterface()
                .GetConnectInterface()
                .CreateUser(ref createOptions, null, (ref Epic.OnlineServices.Connect.CreateUserCallbackInfo createData) => {
                    if (createData.ResultCode == Result.Success) {
                        productUserId = createData.LocalUserId;
                        Debug.Log("PUID Created Successfully!");
                    }
                });
        }
        else {
            Debug.LogError($"Connect Login failed: {data.ResultCode}");
        }
    }
    /// <summary>
    /// A diagnostic that queries achievement definitions for the current product user, then copies
    /// each definition by index and logs it. Entries whose copy fails are skipped.
    /// </summary>
    public void CheckAchievementDefinitions()
    {
        var achievementsInterface = EOSManager.Instance.GetEOSAchievementInterface();

        // This queries ALL achievements defined in your EGS Dev Portal for the current Sandbox/Deployment
        var options = new QueryDefinitionsOptions
        {
            LocalUserId = EOSManager.Instance.GetProductUserId()
        };

        Debug.Log("Querying achievement definitions...");
        achievementsInterface.QueryDefinitions(ref options, null, (ref OnQueryDefinitionsCompleteCallbackInfo data) =>
        {
            if (data.ResultCode == Result.Success)
            {
                var countOptions = new GetAchievementDefinitionCountOptions();
                // The count is read after a successful query, so indices 0 to count-1 are the ones
                // copied below.
                uint count = achievementsInterface.GetAchievementDefinitionCount(ref countOptions);
                Debug.Log($"Query Success! Found {count} achievements in this sandbox.");

                for (uint i = 0; i < count; i++)
                {
                    var copyOptions = new CopyAchievementDefinitionByIndexOptions { AchievementIndex = i };
                    System.Nullable<Definition> outDefinition  = default;
                    if (achievementsInterface.CopyAchievementDefinitionByIndex(ref copyOptions, ref outDefinition) == Result.Success && outDefinition.HasValue)
                    {
                        Debug.Log($"Achievement Found: ID: {outDefinition.Value.AchievementId} | Name: {outDefinition.Value.DisplayName}");
                    }
                }

                if (count == 0) {
                    Debug.LogWarning("Zero achievements found. Check if your Achievements are published to the correct Sandbox/Deployment.");
                }
            }
            else
            {
                Debug.LogError($"Failed to query definitions: {data.ResultCode}");
            }
        });
    }
    /// <summary>
    /// Unlocks one achievement for the stored product user id. The outcome arrives asynchronously
    /// and is only logged.
    /// </summary>
    public void UnlockAchievement(Utf8String achievementId)
    {
        Debug.Log("epicAccountId:"+epicAccountId);
        Debug.Log("productUserId:"+productUserId);

        var options = new UnlockAchievementsOptions
        {
            UserId = productUserId,
            AchievementIds = new Utf8String[] { achievementId }
        };

        EOSManager.Instance.GetEOSAchievementInterface().UnlockAchievements(ref options, null, (ref OnUnlockAchievementsCompleteCallbackInfo callbackInfo) => {
            if (callbackInfo.ResultCode == Result.Success) {
                Debug.Log($"Achievement {achievementId} unlocked!");
            } else {
                Debug.LogError($"Failed to unlock {achievementId}: {callbackInfo.ResultCode}");
            }
        });
    }
    /// <summary>
    /// Ownership is checked against the Epic account id from the auth login, not the product user
    /// id.
    /// </summary>
    private void CheckIfDLCIsOwned(string audienceItemId, EpicAccountId epicAccountId)
    {
        // Use the EcomInterface specifically for EGS Commerce
        var ecomInterface = EOSManager.Instance.GetEOSEcomInterface();

        var options = new Epic.OnlineServices.Ecom.QueryOwnershipOptions
        {
            LocalUserId = epicAccountId, 
            CatalogItemIds = new Utf8String[] { audienceItemId }
        };

        Debug.Log("Querying ownership for DLC ID: " + audienceItemId);

        ecomInterface.QueryOwnership(ref options, null, (ref Epic.OnlineServices.Ecom.QueryOwnershipCallbackInfo callback) => {
            if (callback.ResultCode == Result.Success)
            {
                // Only the entry whose id matches the requested item is considered. Any status
                // other than Owned is reported as not owned.
                foreach (var ownership in callback.ItemOwnership)
                {
                    if (ownership.Id == (Utf8String)audienceItemId)
                    {
                        if (ownership.OwnershipStatus == Epic.OnlineServices.Ecom.OwnershipStatus.Owned)
                        {
                            Debug.Log("<color=green>DLC Verified: User owns this item.</color>");
                            if (debugText != null) {
                                debugText.text += "\n-DLC: <color=green>Owned</color>";
                            }
                            // Ownership is recorded with the DLC manager. If its wizard exists,
                            // the wizard is activated immediately.
                            DLCManager.SetDlcOwnedOnEpic();
                            if(DLCManager.instance!=null && DLCManager.instance.wizard!=null){
                                DLCManager.instance.wizard.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            Debug.Log("<color=yellow>DLC Check: User does NOT own this item.</color>");
                            if (debugText != null) {
                                debugText.text += "\n-DLC: <color=#ffaa00>Not Owned</color>";
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.LogError($"Failed to query DLC ownership: {callback.ResultCode}");
            }
        });
    }





}
