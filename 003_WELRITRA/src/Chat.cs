using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.Core.Extensions;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat;


#if UNITY_EDITOR
using UnityEditor;
#endif

public class Chat : MonoBehaviour
{
    
    public static Chat instance;

    public const int DEFAULT = 0;
    public const int STORY = 1;
    public const int UPGRADE_UNLOCK = 2;
    public const int SYSTEM_MESSAGE = 3;
    public const int EDITOR = 4;
    public const int COMBAT = 5;
    public const int LOOT = 6;
        

    public enum MessageType
    {
        All = -2,
        NotInitialized = -1,   // No forced behavor.
        Default = 0,        
        Injury,             
        Trader_Arrived ,
        Settler_Arrived_or_Hired,
        Reassigned_Settler,
        Story,
        Achievement,
        Death,
        Drama,
        PassedOut,
        Firework,
        Wizard,
    }

    // The colony's message names.
    public enum MessagePriority { Minor, Major }
    public static class MessageID { public const int PLAYER_BUILD_PIER = 19; }

    public const int FIRST_UPGRADE_BOUGHT = 2;

    public const int BUILDING_UNLOCK = 2;

    public Transform chatGroup;
    public Transform chatSettings;
    public int maximumVerticalTextLinesToDisplay = 6;

    // if false, chat will disable in single player
    public bool enableInSinglePlayer;

    

    [Tooltip("how long each text lasts before it disappears. if -1, means infinite duration")]
    public float textDuration = -1;

    private Toggle[] toggles;

    string[] toggleTexts = new string[]
    {
        "Default",
        "Story",
        "Unlocks",
        "System",
        "Editor",
        "Combat",
        "Loot"
    };

    /// <summary>
    /// True if user is currently typing in the chat input field
    /// </summary>
    public bool isUserTyping
    {
        get
        {
            return chatInputField.inputField.isFocused && chatInputField.inputField.gameObject.activeInHierarchy;
        }
    }

    [Header("Auto Assigned")]
    [Tooltip("will auto calculate if it has child text in children")]
    public float singleLineTextHeight = 16.14391f;
    public VerticalLayoutGroupCustom verticalLayoutGroupCustom;
    public ChatInputField chatInputField;

    private RectTransform rectTransform;
    public Button chatMaximizeButton;
    public bool maximized = false;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {

       
        if (PhotonNetwork.OfflineMode && !enableInSinglePlayer)
        {
            gameObject.SetActive(false);
        }

        if (chatGroup == null)
        {
            chatGroup = transform;
        }
        if(verticalLayoutGroupCustom == null)
        {
         verticalLayoutGroupCustom = chatGroup.GetComponent<VerticalLayoutGroupCustom>();
        }
        
        if(chatInputField == null)
        {
            chatInputField = chatGroup.GetComponentInChildren<ChatInputField>();
        }

        rectTransform = chatGroup.GetComponent<RectTransform>();
        singleLineTextHeight = chatGroup.GetChild(0).GetComponent<RectTransform>().sizeDelta.y + verticalLayoutGroupCustom.paddingY;

        // Set the initial pivot to the bottom-center
        rectTransform.pivot = new Vector2(0.5f, 0f);

        //set the default size to fit the maximum number of lines
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, singleLineTextHeight * maximumVerticalTextLinesToDisplay);

       

        foreach (Transform child in chatGroup.transform)
        {

            child.GetComponentInChildren<TextMeshProUGUI>().text = "";
        }

        if (chatSettings != null && Scenes.isGameScene)
        {
            toggles = new Toggle[chatSettings.childCount - 2]; // we minus 2, cuz it will also include the All Off/All On btn
            int index = 0;
            foreach (Transform child in chatSettings)
            {
                if (index >= toggles.Length) // if last btn is reached, break
                {
                    break;
                }
                toggles[index] = child.GetComponent<Toggle>();

                toggles[index].GetComponentInChildren<Text>().text = toggleTexts[index];
                // Load toggle states for each chat mode
                toggles[index].isOn = Game.current.chatSettingToggles[index];

                index++;

            }

        }
    }

    public void toggleChatSettingsPanel()
    {
        chatSettings.gameObject.SetActive(!chatSettings.gameObject.activeSelf);
        if (!chatSettings.gameObject.activeSelf)
        {
            saveChatSettings();
        }
    }

    public void saveChatSettings()
    {
        // Save toggle states for each chat mode
        for (int i = 0; i < toggles.Length; i++)
        {
            Game.current.chatSettingToggles[i] = toggles[i].isOn;
        }
    }
    
    
    public void DisplayMessageSmartFormat(int indexInSheet, MessageType messageType, object data)
    {
        string msg = Smart.Format(LoadMessageStrings.GetKey("chat" + indexInSheet.ToString()), data);
        displayMessage(msg, messageType);
    }

    public void displayMessage(string message)
    {
        displayMessage(message, MessageType.Default);
    }
    
    // we are ngl just overriding the Localization package's translation STRING that you cant do this, you need to do
    // "Hello {0}", null, "WELRITRA" or something like that, this is just an OVERRIDE for my convenience of certain cases
    public void displayMessage(int indexInSheet, MessageType messageType, string[] args = null)
    {
        string originalMessage =  LoadMessageStrings.GetKey("chat" + indexInSheet.ToString());
        
        if (args != null)
        {
            originalMessage = string.Format(originalMessage, args);
        }
        displayMessage(originalMessage, messageType);
    }

    public void displayMessage(string msg, MessageType messageType)
    {
        if (msg != "")
        {
            if (!PhotonNetwork.OfflineMode)
            {
                PhotonView.Get(this).RPC("displayMessageRpc", RpcTarget.All, msg, (int)messageType);
            }
            else
            {
                displayMessageRpc(msg, (int)messageType);
            }
        }
    }
    
    /// <summary>
    /// The sheet message with its arguments given one by one.
    /// </summary>
    public void displayMessage(int indexInSheet, MessageType messageType, string arg0, params string[] moreArgs)
    {
        displayMessage(indexInSheet, messageType, JoinArgs(arg0, moreArgs));
    }

    /// <summary>
    /// The colony's form: the message named after its type, with the arguments formatted in.
    /// </summary>
    public void displayMessage(MessagePriority priority, MessageType messageType, params string[] args)
    {
        displayMessage(string.Format(LoadMessageStrings.GetKey(messageType.ToString()), args), messageType);
    }

    public void displayMessageLocal(int indexInSheet, MessageType messageType, string arg0, params string[] moreArgs)
    {
        displayMessageLocal(indexInSheet, messageType, JoinArgs(arg0, moreArgs));
    }

    static string[] JoinArgs(string arg0, string[] moreArgs)
    {
        string[] args = new string[1 + moreArgs.Length];
        args[0] = arg0;
        moreArgs.CopyTo(args, 1);
        return args;
    }

    public void displayMessageLocal(string msg)
    {
        displayMessageRpc(msg, DEFAULT);
    }
    
    public void displayMessageLocal(int indexInSheet, MessageType messageType, string[] args = null)
    {
        string originalMessage =  LoadMessageStrings.GetKey("chat" + indexInSheet.ToString());
        
        if (args != null)
        {
            originalMessage = string.Format(originalMessage, args);
        }
        displayMessageRpc(originalMessage, DEFAULT);
    }

    [PunRPC]
    void displayMessageRpc(string message, int messageType)
    {
        // get last element and make it the first sibling
        Transform lastSibling = chatGroup.GetChild(chatGroup.childCount-1);
        lastSibling.SetAsFirstSibling();
        ChatPanel chatPanel = lastSibling.GetComponent<ChatPanel>();
        
        chatPanel.gameObject.SetActive(true);
        // then reset the duration
        chatPanel.resetDuration();
        // set message duration if applicable
        chatPanel.textDuration = textDuration;
        
        Color color =new Color(0f, 0f, 0f, 0f);
        chatPanel.image.color = color;
        // set text
        chatPanel.text.text = message;
        //dont know why this doesnt want to preserve the color change we made from the logbook initialization
        chatPanel.text.color = Color.white;

        chatPanel.rectTransform.sizeDelta = new Vector2(chatPanel.rectTransform.sizeDelta.x, LayoutUtility.GetPreferredHeight(chatPanel.text.rectTransform));

        updatePositions();

        if(UIManager.instance != null)
            UIManager.instance.logbook.AddEntry(message, (MessageType) messageType);
    }
    
    public void updatePositions()
    {
        verticalLayoutGroupCustom.updatePositions();
    }

    public void updateAllTextHeights()
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<RectTransform>().sizeDelta = new Vector2(child.GetComponent<RectTransform>().sizeDelta.x, LayoutUtility.GetPreferredHeight(child.GetChild(0).GetComponent<RectTransform>()));
        }
        
        updatePositions();
    }
    
    

    public void minimizeOrMaximizeChat()
    {
        maximized = !maximized;
        if (maximized)
        {
            // expand it to fit 34 lines
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, singleLineTextHeight * 34);
            chatMaximizeButton.GetComponentInChildren<Text>().text = "-";

        }
        else
        {
            // shrink it to fit 6 lines
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, singleLineTextHeight * 6);
            chatMaximizeButton.GetComponentInChildren<Text>().text = "+";

        }
        
        updatePositions();
    }
}
