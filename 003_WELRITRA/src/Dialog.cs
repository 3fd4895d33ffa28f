/*
 * Drives one reusable dialog panel that shows a message and up to three buttons for story
 * conversations, settler arrivals, trades, kick confirmations and other prompts. Every opening
 * goes through ResetAndOpenNewDialog, which strips old button listeners and makes each button's
 * first listener invoke the close delegate. Display(int) then picks one numbered branch that sets
 * English text and labels, may swap the localization keys, and adds listeners that change game
 * state or chain to another number. A shared tail localizes message and labels according to
 * btnOptions, plays the voice clip, starts the text animation and schedules a layout rebuild.
 * State read across calls lives in the entry keys, btnOptions, close and index, and listeners read
 * index when pressed. Static helpers reach the panel through instance, so Initialize must run
 * first.
 */
using UnityEngine;

using TMPro;

using NaughtyAttributes;

using UnityEngine.UI;

using System.Collections;

using System.Collections.Generic;

using UnityEngine.SceneManagement;



using static LoadDialogStrings;

using static LoadGeneralStrings;

using static LoadItemStrings;

using static LoadBuildingStrings;

using Photon.Pun;

using UnityEngine.Events;

using UnityEngine.Localization;

using UnityEngine.Localization.SmartFormat;



/// <summary>
/// One panel object is shown and hidden again for every dialog rather than created per dialog, so
/// each Display call reuses the same text field and the same three buttons, and anything left on
/// them by the last dialog has to be reset by ResetAndOpenNewDialog.
/// </summary>
public class Dialog : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Initialize. The static displayDialog helpers dereference it directly, so
    /// calling either helper before Initialize has run throws a NullReferenceException.
    /// </summary>
    public static Dialog instance;

    /// <summary>
    /// Receives the dialog number at the end of Display(int) to pick a voice clip; Display(string)
    /// does not call it, so free-text messages open silently apart from the open sound.
    /// </summary>
    public DialogVoices dialogVoices;

    public Image icon;

    /// <summary>
    /// The message is never set on this component directly; AnimateMessageAndActivateButtons and
    /// SetTextMessage pass it through the AnimatedTextTMP component on the same object.
    /// </summary>
    public TextMeshProUGUI text;

    /// <summary>
    /// Shows the dialog number next to the panel, but only when running inside the editor; in
    /// builds Display(int) hides it on every opening.
    /// </summary>
    public TextMeshProUGUI debugDialogIndexText;

    /// <summary>
    /// A non-empty label is what makes its button visible: AnimateMessageAndActivateButtons
    /// activates each button only when its label text is not null or empty, and
    /// ResetAndOpenNewDialog blanks all three first.
    /// </summary>
    public TextMeshProUGUI btnText1;

    public TextMeshProUGUI btnText2;

    public TextMeshProUGUI btnText3;

    public Button btn1;

    public Button btn2;

    public Button btn3;

    /// <summary>
    /// Played by ResetAndOpenNewDialog, so it sounds on every opening, including each hop when a
    /// button listener chains one dialog straight into another.
    /// </summary>
    public AudioClip openDialogSnd;

    /// <summary>
    /// When set, many branches skip calls into Toolbox, the player or scene objects, dialog 5 reads
    /// the human count from TestDialog, and dialog 19 shows a plain message instead of routing to a
    /// hint.
    /// </summary>
    public bool isTestScene;

    /// <summary>
    /// Number opened by the displayTestDialog inspector button, which runs the same Display(int)
    /// path the game uses.
    /// </summary>
    public int testDialog;

    /// <summary>
    /// Cached by Initialize and handed to LayoutRebuilder in UpdateLayoutCR after every opening.
    /// </summary>
    RectTransform rectTransform;

    /// <summary>
    /// Reset to false by every opening, and dialog 16 clears it again; no branch in this class sets
    /// it to true.
    /// </summary>
    public bool canBeClosedByEscape;

    /// <summary>
    /// Localization key for the message. Display(int) builds it as dialog{index}_msg, and branches
    /// replace it to pick a variant, for example dialog3_msgB or one of dialog5_a0 to dialog5_d3.
    /// </summary>
    string msgEntryKey;

    /// <summary>
    /// Button label keys, built the same way as msgEntryKey and read by SetLocalizedButtonTexts;
    /// dialog 7 overwrites the first with yes or dialog7_giveMeTime.
    /// </summary>
    string btnText1EntryKey;

    string btnText2EntryKey;

    string btnText3EntryKey;

    /// <summary>
    /// Set by SetLocalizedMessage and cleared on every numbered opening. While true, the lookup in
    /// the tail of Display leaves msg alone, so placeholders a branch has already filled are not
    /// overwritten again by the raw entry.
    /// </summary>
    bool hasRetrievedLocalizedMessage;

    /// <summary>
    /// Reset to true on each numbered opening. Dialog 44 clears it so SetLocalizedButtonTexts
    /// leaves the second label empty, which keeps that button hidden.
    /// </summary>
    bool canLocalizeBtn2Text;

    /// <summary>
    /// The character last clicked; the Stoneheart rounds, tourist, hen and Flotsam branches read
    /// its position, write its dialogIndex or deactivate its parent through it.
    /// </summary>
    public OnClickedNPC lastClickedNpc;

    /// <summary>
    /// Trader passed to the trade panel by the buttons of dialogs 224 and 225.
    /// </summary>
    public Trader lastClickedTrader;

    /// <summary>
    /// Settler that the kick dialogs act on. Its displayName is formatted into messages 102 to 104
    /// and 109, its index picks the gift in 106, its name length picks the gift in 108, and
    /// KickSelectedSettler removes it.
    /// </summary>
    public Character characterBeingKicked;

    /// <summary>
    /// Tells the tail of Display how to label buttons: Custom looks up the per-dialog keys, Okay
    /// and yesOrNo use general strings, and Localized leaves labels exactly as the branch set them.
    /// </summary>
    BtnOptions btnOptions;

    /// <summary>
    /// Kept only on this component, not in Game.current. Once 43, 46 or 47 has run, dialogs 44 and
    /// 45 stop offering the question about the mouse.
    /// </summary>
    bool hasSeenMouseConversation;

    /// <summary>
    /// Invoked first by every button press. ResetAndOpenNewDialog resets it to ClosePrivately on
    /// every opening, and dialogs 195, 204 and 205 chain extra actions onto it with +=, which then
    /// run whichever button closes that dialog.
    /// </summary>
    public Dialog.OnClosePopup close;



    /// <summary>
    /// True while the panel object is active; opening activates it and ClosePrivately deactivates
    /// it, so this mirrors whether a dialog is on screen.
    /// </summary>
    public bool isOpen => base.gameObject.activeSelf;

    /// <summary>
    /// Editor-only shortcut that opens testDialog as the game would.
    /// </summary>
    [Button] void displayTestDialog()
    {
        Display(testDialog);
    }



    /// <summary>
    /// Must run before any Display call or static helper, because it sets instance and caches the
    /// RectTransform that UpdateLayoutCR rebuilds.
    /// </summary>
    public void Initialize()
    {
        instance = this;

        rectTransform = GetComponent<RectTransform>();
    }



    /// <summary>
    /// Static entry for free-text messages. Only the exact default label Okay is swapped for the
    /// localized general string when localization is on; any other first label, and the second
    /// label, are shown as passed, and no third button is used.
    /// </summary>
    public static void displayDialog(string msg, string btn1String = "Okay", string btn2String = "")
    {
        if (btn1String == "Okay" && Game.useLocalization)
        {
            btn1String = LoadGeneralStrings.GetKey("Okay");
        }
        instance.Display(msg, btn1String, btn2String);
    }



    /// <summary>
    /// Static entry for numbered dialogs; it only forwards to Display(int) on the current instance.
    /// </summary>
    public static void displayDialog(int index)
    {
        instance.Display(index);
    }



    /// <summary>
    /// Number of the dialog on screen, or -1 for free-text messages. Button listeners that compute
    /// index + 1 or test index == 5 read this field when pressed, not when they were added, and it
    /// keeps its value after the panel closes until the next opening.
    /// </summary>
    public int index = -1;

    /// <summary>
    /// Text handed to the animation. Branches build it in place, often by calling
    /// SetLocalizedMessage and then formatting placeholders into whatever text that left here.
    /// </summary>
    public string msg { get; private set; }



    /// <summary>
    /// First step of both Display overloads. It shows the panel, plays the open sound, strips every
    /// listener from all three buttons so no handler from the previous dialog survives, blanks the
    /// labels, and gives each button a first listener that invokes close. Because that listener is
    /// added before any branch adds its own, a press hides the panel before the branch listener
    /// runs, and a listener that then calls Display reopens it with fresh content.
    /// </summary>
    void ResetAndOpenNewDialog()
    {
        // Display(int) assigns its own number right after this call, so only free-text messages
        // keep -1.
        index = -1;
        // The object is activated before Display starts UpdateLayoutCR, since Unity cannot start a
        // coroutine on an inactive object.
        gameObject.SetActive(true);
        canBeClosedByEscape = false;
        AudioPlayer.PlaySound(openDialogSnd);

        // Without clearing, listeners from earlier dialogs would stack on the buttons and a single
        // press would fire the actions of several past dialogs at once.
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn3.onClick.RemoveAllListeners();

        // Blank labels keep unused buttons hidden: a branch that sets only the first label shows a
        // single button.
        btnText1.text = btnText2.text = btnText3.text = "";
        // Restores the plain close action, dropping anything a previous dialog chained on with +=.
        close = ClosePrivately;
        // The lambda reads the close field when the button is pressed, so delegates chained onto
        // close later in the same Display call also run on this press.
        btn1.onClick.AddListener(delegate
        {
            close?.Invoke();
        });
        btn2.onClick.AddListener(delegate
        {
            close?.Invoke();
        });
        btn3.onClick.AddListener(delegate
        {
            close?.Invoke();
        });
    }



    /// <summary>
    /// Opens a free-text dialog with up to two buttons. No listeners beyond the closing one are
    /// added, so both buttons only hide the panel, and no voice clip or localization runs apart
    /// from the Okay swap.
    /// </summary>
    public void Display(string message, string btn1String = "Okay", string btn2String = "")
    {
        ResetAndOpenNewDialog();
        // Same swap as in displayDialog, so direct callers passing the default label also get the
        // localized Okay; this means a caller's own literal Okay is localized too.
        if (btn1String == "Okay" && Game.useLocalization)
        {
            btn1String = LoadGeneralStrings.GetKey("Okay");
        }
        msg = message;
        btnText1.text = btn1String;
        btnText2.text = btn2String;
        // Button visibility follows the labels set just above: with btn2String empty only the
        // first button shows.
        AnimateMessageAndActivateButtons();
        // The layout rebuild waits for the end of the frame, after the new text and button states
        // are applied.
        StartCoroutine(UpdateLayoutCR());
    }



    /// <summary>
    /// Builds one numbered dialog. After the reset, the matching branch sets English text and
    /// labels, may change the entry keys or btnOptions, and adds listeners that change game state
    /// or open another number. Branches that route elsewhere at once call Display again and return,
    /// so the shared tail runs only for the dialog finally shown. The tail localizes message and
    /// labels as btnOptions says, plays the voice clip, starts the animation and schedules the
    /// layout rebuild.
    /// </summary>
    public void Display(int _index)
    {
        // The number label shows only in the editor and is hidden in builds.
        if (Application.isEditor)
        {
            debugDialogIndexText.text = _index.ToString();
            debugDialogIndexText.gameObject.SetActive(true);
        }
        else
        {
            debugDialogIndexText.gameObject.SetActive(false);
        }

        // The reset must come before the assignment below, because it sets index to -1.
        ResetAndOpenNewDialog();

        index = _index;


        // Read once for this call; SetLocalizedMessage and SetLocalizedButtonTexts check
        // Game.useLocalization themselves.
        bool useLocalization = Game.useLocalization;

        // Localization entries are now assigned in each individual dialog index below. Typically assigned in reverse order from this
        msgEntryKey = "dialog" + index + "_msg";
        // For dialog 7 these keys become dialog7_msg, dialog7_btnText1, dialog7_btnText2 and
        // dialog7_btnText3; for the plain reset case -1 they become dialog-1_msg and so on.
        btnText1EntryKey = "dialog" + index + "_btnText1";
        btnText2EntryKey = "dialog" + index + "_btnText2";
        btnText3EntryKey = "dialog" + index + "_btnText3";

        // This stores temporary data
        msg = "";
        // Cleared on every numbered opening so that a lookup done by the previous dialog does not
        // stop this one's message from being localized in the tail.
        hasRetrievedLocalizedMessage = false;
        canLocalizeBtn2Text = true;
        // Default: the tail relocalizes all three labels from this dialog's keys unless the branch
        // picks another option or calls SetLocalizedButtonTexts itself.
        btnOptions = BtnOptions.Custom;


        // Number -1 gives a single Okay button; its extra listener calls close again after the one
        // ResetAndOpenNewDialog added, which only hides the panel a second time.
        if (index == -1)
        {
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }


        // DIALOG 0 - Welcome to demo
        else if (index == 0)
        {
            // Switches to camera preset 4 outside the test scene; OnDisable resets the camera when
            // the panel is hidden again.
            if (!isTestScene)
            {
                Toolbox.instance.setCamera(4, true);
            }

            // English text; with localization on the tail replaces it with the dialog0_msg entry
            // if that entry is not empty.
            msg = "I didn't expect to see another survivor! And here I thought I'd be stuck talking to my volleyball for the rest of my life. I see you've been putting the wreckage of DC370 to good use.";
            btnText1.text = "Who are you?";
            // Both answers lead to Alf's introduction and the invitation, through dialog 1 or
            // dialog 2.
            btn1.onClick.AddListener(delegate { Display(1); });
            btnText2.text = "Another survivor!";
            btn2.onClick.AddListener(delegate { Display(2); });
            // Set as soon as dialog 0 opens, before any button is pressed.
            Game.current.hasTalkedToAlfForFirstTime = true;
        }



        // DIALOG 1 - Talk to space captain Alf after selecting "Who are you?"
        else if (index == 1)
        {
            msg = "Call me Alf. I've been sailing for days but always end back at the <color=blue>crash site</color>.";
            btnText1.text = "Join me";
            // inviteAlfOnboard either hires Alf and closes, or reopens as dialog 3 when no housing
            // space is free.
            btn1.onClick.AddListener(delegate { inviteAlfOnboard(); });
        }

        // DIALOG 2 - Talk to space captain Alf after selecting "Another survivor!"
        else if (index == 2)
        {
            msg = "I know, I thought I was the only one! Anyway, you're probably also wondering who I am. Just call me Alf. I've been sailing for days but always end back at the <color=blue>crash site</color>.";
            btnText1.text = "Join me";
            btn1.onClick.AddListener(delegate { inviteAlfOnboard(); });
        }



        // DIALOG 3 - Talk to Alf a second time
        else if (index == 3)
        {
            // The first refusal shows the house hint. A later visit, once hasTalkedToAlf is set,
            // shows the alternative text and label under the dialog3_msgB and dialog3_btnText1B
            // keys.
            if (!Game.current.hasTalkedToAlf)
            {
                msg = "It looks like there isn't any space on board. I'll wait here until you have built a <color=blue>house</color>.";
                btnText1.text = "Okay";
            }
            else
            {
                msg = "You dirty liar.";
                btnText1.text = "Oops";
                msgEntryKey = "dialog3_msgB";
                btnText1EntryKey = "dialog3_btnText1B";
            }
            // Set after the check so the first visit always sees the house message.
            Game.current.hasTalkedToAlf = true;
            // Any answer continues to dialog 19, which routes to one of the hints 61 to 64 from
            // workshop and research state.
            btn1.onClick.AddListener(delegate { Display(19);  });
        }



        // DIALOG 4 - After successfully hiring Alf once but too many settlers onboard
        else if (index == 4)
        {
            msg = "Have you built a <color=blue>house</color> yet? I know it looks like you might have a lot of walking space but some living quarters would be nice.\nSo do you have a <color=blue>house</color>?";
            btnText1.text = "Yes";
            btnText2.text = "No";
            // Yes retries the hire, which checks housing space again; No goes to the hints.
            btn1.onClick.AddListener(delegate { inviteAlfOnboard(); });
            btn2.onClick.AddListener(delegate { Display(19); });
        }



        // DIALOG 5 - New arrival (Scientist on raft)
        else if (index == 5)
        {
            // The required item depends on the size of the current settlement.
            ItemType instanceReqItemType = ItemType.None;
            // Settlement size chooses the tier below; the test scene supplies its own count
            // through TestDialog.
            int humanCount = isTestScene ? TestDialog.instance.humanCount : Toolbox.instance.characterManager.humanCount;
            // Integer Random.Range excludes its maximum, so this is 0, 1, 2 or 3, one value for
            // each arm of every switch below.
            int reqItemType = UnityEngine.Random.Range(0, 4);
            // Base amount is 0, 5, 10, 15 or 20.
            int requiredResources = UnityEngine.Random.Range(0, 5) * 5;
            // Settlements of up to 5 humans use 0, 2, 4, 6 or 8 instead.
            if(humanCount <= 5)
            {
                requiredResources = UnityEngine.Random.Range(0, 5) * 2;
            }
            // The demo overrides both rolls with 0 to 4.
            if(DemoManager.isDemo)
            {
                requiredResources = UnityEngine.Random.Range(0, 5);
            }

            // Early game settlers (up to 10)
            if (humanCount <= 10)
            {
                switch (reqItemType)
                {
                    case 0:
                        instanceReqItemType = ItemType.Bread;
                        msgEntryKey = "dialog5_a0";
                        msg = "I'm famished. Do you happen to have any food? I'll come on board if you have [requiredResources].";
                        break;
                    case 1:
                        instanceReqItemType = ItemType.Purified_Water;
                        msgEntryKey = "dialog5_a1";
                        msg = "What a hot day. Do you have any water? I'll come on board if you have [requiredResources].";
                        break;
                    case 2:
                        instanceReqItemType = ItemType.Seeds;
                        msgEntryKey = "dialog5_a2";
                        msg = "Do you have any seeds? I love to watch and feed birds. I'll come on board if you have [requiredResources].";
                        break;
                    case 3:
                        instanceReqItemType = ItemType.Soup;
                        msgEntryKey = "dialog5_a3";
                        // The meal case always asks for exactly one, whatever was rolled above.
                        requiredResources = 1;
                        msg = "I'm craving for a hot meal! I'll come on board if you can cook a nice meal [requiredResources] for me.";
                        break;
                }
            }

            // Early-Mid game settlers (11-20)
            else if (humanCount <= 20)
            {
                switch (reqItemType)
                {
                    case 0:
                        instanceReqItemType = ItemType.Cooked_Fish; 
                        msgEntryKey = "dialog5_b0";
                        msg = "I'm famished. Do you happen to have any <b>cooked</b> food? I'll come on board if you have [requiredResources].";
                        break;
                    case 1:
                        instanceReqItemType = ItemType.Purified_Water; 
                        msgEntryKey = "dialog5_b1";
                        msg = "What a hot day. Do you have any water? I'll come on board if you have [requiredResources].";
                        break;
                    case 2:
                        instanceReqItemType = ItemType.Aloe; 
                        msgEntryKey = "dialog5_b2";
                        msg = "I haven't been feeling well since the crash. Do you have any herbs to ease the pain? I'll come on board if you have [requiredResources].";
                        break;
                    case 3:
                        instanceReqItemType = ItemType.Soup; 
                        msgEntryKey = "dialog5_b3";
                        requiredResources = 1;
                        msg = "I'm craving for a hot meal! I'll come on board if you have [requiredResources] for me.";
                        break;
                }
            }
            
            // Mid-Late game settlers (21-30)
            else if (humanCount <= 30)
            {
                switch (reqItemType)
                {
                    case 0:
                        instanceReqItemType = ItemType.Roast_Chicken; 
                        msgEntryKey = "dialog5_c0";
                        msg = "I love laying in hay. I'll come on board if you have [requiredResources].";
                        break;
                    case 1:
                        instanceReqItemType = ItemType.Fruit_Punch; 
                        msgEntryKey = "dialog5_c1";
                        // Integer division scales the rolled amount down: 15 becomes 3 and 20
                        // becomes 4, while 0, or any demo roll below 5, becomes 0, which turns
                        // this into a free arrival below.
                        requiredResources = requiredResources / 5;
                        msg = "What a hot day. Do you have any fruit punch? I'll come on board if you have [requiredResources].";
                        break;
                    case 2:
                        instanceReqItemType = ItemType.Mineral; 
                        msgEntryKey = "dialog5_c2";
                        msg = "I'm a passionate rock collector! I'm looking for raw minerals and I'll come on board if you have [requiredResources].";
                        break;
                    case 3:
                        instanceReqItemType = ItemType.Herbal_Salve; 
                        msgEntryKey = "dialog5_c3";
                        requiredResources = 1;
                        msg = "I'm lucky to survive from the crash but I'm injured. Do you have any medicine to treat my injury? I need [requiredResources].";
                        break;
                }
            }
            
            else // late game settlers
            {
                switch (reqItemType)
                {
                    case 0:
                        instanceReqItemType = ItemType.Egg;
                        msgEntryKey = "dialog5_d0";
                        msg = "I'm famished. Do you happen to have any eggs? I'll come on board if you have [requiredResources].";
                        break;
                    case 1:
                        instanceReqItemType = ItemType.Beer; 
                        msgEntryKey = "dialog5_d1";
                        // A rolled 20 gives 2 and 10 or 15 give 1; 0 and 5 give 0, which the next
                        // check lifts to 1, so beer is never free.
                        requiredResources = requiredResources / 10;
                        if (requiredResources < 1)
                        {
                            requiredResources = 1;
                        }
                        msg = "*BURP* Alcohol! I need [requiredResources] made from a bar!!!";
                        break;
                    case 2:
                        instanceReqItemType = ItemType.Nugget; 
                        msgEntryKey = "dialog5_d2";
                        msg = "I love tinkering with gadgets. I'll come on board if you have circuit boards! [requiredResources] will do.";
                        break;
                    case 3:
                        instanceReqItemType = ItemType.Pasta; 
                        msgEntryKey = "dialog5_d3";
                        requiredResources = 1;
                        msg = "I'm craving for a hot pasta! I'll come on board if you can cook a nice meal [requiredResources] for me.";
                        break;
                }
            }
            
            // Saved in the game data so dialog 7 and the Yes handler check the same request after
            // this dialog closes, instead of rolling a new one.
            Game.current.newSettlerRequiredResources = requiredResources;
            Game.current.newSettlerRequiredItem = (int)instanceReqItemType;
            // Stays false while this offer is open; the Yes and No handlers and the goodbye in
            // dialog 6 set it back to true.
            Game.current.hasNewArrival = false;
            

            // A zero amount swaps in a free-arrival message for the same tier. These texts contain
            // no placeholder, so the formatting below leaves them unchanged.
            if(requiredResources == 0)
            {
                if(humanCount <= 10)
                {
                    msgEntryKey = "dialog5_x0";
                    msg = "Oh my god, I've been stuck at sea for days, thought I was dead! Could I please come on board your settlement?";
                }
                else if(humanCount <= 20)
                {
                    msgEntryKey = "dialog5_x1";
                    msg = "Oh my god, land! I thought I'd never survive. Could I please come on board your settlement?";
                }
                else if(humanCount <= 30)
                {
                    msgEntryKey = "dialog5_x2";
                    msg = "Oh my god, is this real? Is this the settlement in the sea the rumours talk about? Could I please come on board your settlement?";
                }
                else
                {
                    msgEntryKey = "dialog5_x3";
                    msg = "Oh my god, it's true. The rumours about the settlement in the sea are real! Could I please come on board your settlement?";
                }
            }

            // Localization! It just replaces the item names and sprites back in.
            if (useLocalization)
            {
                // Loads the entry for whichever key was chosen above and fills argument 0 with the
                // amount and item sprite, for example 10 followed by the bread sprite.
                SetLocalizedMessage();
                msg = string.Format(msg, requiredResources.ToString() + " " + Item.GetSprite(instanceReqItemType));
            }
            else
            {
                // Without localization the English text's [requiredResources] token is replaced
                // directly, for example with 8 and the seeds sprite.
                msg = msg.Replace("[requiredResources]", requiredResources.ToString() + " " + Item.GetSprite(instanceReqItemType));
            }


            btnText1.text = "Yes";
            btnText2.text = "No";

            // Yes deploys the waiting settler if the request can be met, and No sends the boat
            // away.
            assignYesToGetSettlerAndNoToLeaveBoat();
        }


        // DIALOG 6 - New arrival with no resources
        else if (index == 6)
        {
            // Half the time the polite waiting message; otherwise the accusation, which reuses
            // dialog 3's alternative entry key.
            if(Random.Range(0,2) == 0)
            {
                msg = "Seems you don't have what I need right now. I can wait here in the meantime and you can talk to me when you have what I need.";
            }
            else
            {
                msg = "You don't seem to have those items. Are you trying to lie to me?";
                msgEntryKey = "dialog3_msgB";
            }
           
            btnText1.text = "Okay, give me time";
            btnText2.text = "No, goodbye";

            // Okay only closes and leaves the boat waiting for a later talk.
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                // Goodbye makes the selected boat leave and sets hasNewArrival back to true.
                Toolbox.instance.boatManager.selectedBoat.leave();
                Game.current.hasNewArrival = true;
                close.Invoke();
            });
        }



        // DIALOG 7 - New arrival for the 2nd time
        else if (index == 7)
        {
            // Reads the request saved by dialog 5 rather than rolling a new one.
            int itemQuantity = Game.current.newSettlerRequiredResources;
            ItemType reqItemType = (ItemType)Game.current.newSettlerRequiredItem;

            // The So or Anyway opening exists only in the English text; a localized entry replaces
            // the whole sentence.
            string s = (UnityEngine.Random.Range(0, 2) == 0) ? "So" : "Anyway,";

            // A saved amount of zero means a free arrival, so the question only asks for space.
            if (Game.current.newSettlerRequiredResources == 0)
            {
                msg = s + " is there space for me to come on board your settlement?";
            }
            else
            {
                // The English text carries {0}. With localization on SetLocalizedMessage switches
                // to the dialog7_msgB entry, and Format then fills argument 0 with the amount and
                // item sprite in whichever text is in msg.
                msg = s + " do you have {0} for me?";
                msgEntryKey = "dialog7_msgB";
                SetLocalizedMessage();
                msg = string.Format(msg, Game.current.newSettlerRequiredResources.ToString() + " " + Item.GetSprite(reqItemType));
            }

            

            // With Automation researched, items waiting in a single building's outputs also count
            // toward the request.
            bool playerHasResearchedAutomation = Game.current.CheckIfHasResearched(ResearchType.Automation);
            BuildingScript buildingWithRequestedItem = GetBuildingWithRequestedItem(reqItemType, itemQuantity);
            bool playerHasAutomationAndRequestedItemInABuildingOut = playerHasResearchedAutomation && (buildingWithRequestedItem != null);

            // Shows Yes when either source covers the amount, otherwise Give me time, each with
            // its own entry key. Both run the same handler, which checks again; because index is 7
            // here, a failed check just closes instead of opening dialog 6.
            if (Inventory.instance.getItemCount(reqItemType) >= itemQuantity || playerHasAutomationAndRequestedItemInABuildingOut)
            {
                btnText1.text = "Yes";
                btnText1EntryKey = "yes";
            }
            else
            {
                btnText1.text = "Give me time";
                btnText1EntryKey = "dialog7_giveMeTime";
            }
            
            btnText2.text = "No, goodbye";
            assignYesToGetSettlerAndNoToLeaveBoat();
        }



        // DIALOG 8 + 9 + 10 + 11 = Penguin feeding
        else if (index == 8)
        {
            // Penguin encounter: raw fish goes through the chance roll in dialog 10, while a
            // golden fish leads straight to dialog 11.
            msg = "The penguin makes a strange noise. It looks aggressive and might attack you anytime!";
            btnText1.text = "Feed it 1 fish " + Item.GetSprite(ItemType.Raw_Fish);
            btnText2.text = "Feed it 1 golden fish " + Item.GetSprite(ItemType.Golden_Fish);

            btn1.onClick.AddListener(delegate
            {
                TryToFeedPenguinFish();
            });

            btn2.onClick.AddListener(delegate
            {
                // On success the penguin's running animation starts and StopPenguinRunning clears
                // it 0.8 seconds later; without a golden fish dialog 9 opens.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Golden_Fish, 1, true, true))
                {
                    // GameObject.Find matches the whole name literally, including the asterisk.
                    GameObject.Find("Penguin*").GetComponent<Animator>().SetBool("isRunning", true);
                    Invoke(nameof(StopPenguinRunning), 0.8f);
                    Display(11);
                }
                else
                {
                    Display(9);
                }
                
            });

            if (!isTestScene)
            {
                // Camera preset 2 outside the test scene; OnDisable resets it when the panel is
                // hidden.
                Toolbox.instance.setCamera(2, true, true);
            }
        }

        // DIALOG 9 - no fish
        else if (index == 9)
        {
            msg = "You tried to feed it but your pockets are empty. The penguin shakes its head. It looks rather pissed.";
            btnText1.text = "Walk away";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG 10 - success
        else if (index == 10)
        {
            // timesFedPenguinFish counts feeds since the last poop and is reset below on a hit;
            // timesFedPenguinFishTotal is never reset here.
            Game.current.timesFedPenguinFish += 1;
            Game.current.timesFedPenguinFishTotal += 1;
            // The poop chance in percent grows by 3 per feed: the 7th feed gives 21, the 19th
            // gives 57.
            int x = ((Game.current.timesFedPenguinFish % 20) * 3);
            // Every 20th feed in a row is a sure hit, since 20 % 20 would otherwise give a chance
            // of 0.
            if(Game.current.timesFedPenguinFish % 20 == 0)
            {
                x = 100;
            }
            // Random.Range(0, 100) yields 0 to 99, so exactly x of its 100 values pass.
            if (Random.Range(0, 100) < x)
            {
                // Resets the streak and hands over to dialog 11; return skips the tail because the
                // nested Display already ran it for 11.
                Game.current.timesFedPenguinFish = 0;
                Display(11);
                return;
            }
            else
            {

                // Otherwise a guidebook comes with one chance in three, or every time while the
                // player holds none; the remaining feeds show dialog 65 instead.
                if(Random.Range(0,3) == 0 || Inventory.instance.getItemCount(ItemType.Guidebook) == 0)
                {
                    // The entry's {0} receives +1 and the guidebook sprite, and the guidebook is
                    // added as the dialog opens.
                    SetLocalizedMessage();
                    msg = string.Format(msg, "+1 " + Item.GetSprite(ItemType.Guidebook));
                    Inventory.instance.AddItem(ItemType.Guidebook, 1, true);
                }
                else
                {
                    Display(65);
                    return;
                }
              
            }

            // Yes feeds another fish through the same roll; No closes.
            btnText1.text = "Yes";
            btnText2.text = "No";

            btn1.onClick.AddListener(delegate
            {
                TryToFeedPenguinFish();
            });

            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG 11 - chance for guidebook #2
        else if (index == 11)
        {
            // Reached from a successful roll in dialog 10 or directly from a golden fish.
            msg = "The penguin gobbles the fish. It burps a loud burp and you watch in horror as it excretes a pile of poop on the ground right before your eyes.";
            btnText1.text = "Pick up the poop";
            btnText2.text = "Laugh";

            btn1.onClick.AddListener(delegate
            {
                Display(12);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(13);
            });
        }

        // DIALOG 12
        else if (index == 12)
        {
            // Shows floating +1 text and adds the poop as soon as the dialog opens, not on a
            // button.
            ObjectPool.createText("+1 " + Item.GetSprite(ItemType.Poop));
            Inventory.instance.AddItem(ItemType.Poop, 1, true);
            AudioPlayer.PlaySound(3);
            // The achievement is granted only when an AchievementManager instance exists.
            if (AchievementManager.instance)
            {
                AchievementManager.instance.GainAchievement(AchievementType.GetPenguinPoop);
            }
            msg = "You somehow made the decision to scoop it up and nonchalantly chucked it into your inventory.{0}Your hands are black with filth and that smell will take days to wash off.";
            btnText1.text = "Awesome!";
            btnText2.text = "Disgusting!";
            SetLocalizedMessage();
            // Argument 0 puts the reward on its own line between the two sentences of the entry.
            msg = string.Format(msg, "\n+1 " + Item.GetSprite(ItemType.Poop) + "\n");
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });

            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG 13 - Don't pick up poop
        else if (index == 13)
        {
            // The machete sprite appears in the message and as the only label; outside the test
            // scene the player's happiness rises by 5 on opening.
            msg = "There was no way you would pick up that poop. You laugh it off.\nGained +5 happiness." + Item.GetSprite(ItemType.Machete); // Uses machete.
            if (!isTestScene)
            {
                Toolbox.instance.player.character.happiness += 5;
            }

            btnText1.text = Item.GetSprite(ItemType.Machete); // Uses machete.

            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG 14 - Interact with Air Engine (before building)
        else if (index == 14)
        {
            // PLAYER HAS BUILT AIRGROUP ALREADY START AT DIALOG 15
            if (Game.current.hasBuiltAirengine)
            {
                // Already built: go to the boarding question, and return so the tail does not run
                // a second time over dialog 15.
                Display(15);
                return;
            }
            else
            {
                // The Flight research display name, wrapped in a blue colour tag, fills {0} of the
                // message.
                string replaceLastString = "<color=blue>" + Toolbox.instance.researchManager.GetData(ResearchType.Flight).displayName + "</color>";
                msg = "If you researched {0}, and have supplies to spare, we might have a chance to get this ancient technology up and running again! Who knows what it does?\n\nWe could leave here, or maybe we could go find the <i>Origin</i>.";
                btnText1.text = "Check supplies";
                btnText2.text = "Not now";
                SetLocalizedMessage();
                msg = string.Format(msg, replaceLastString);

                btn1.onClick.AddListener(delegate
                {
                    // Without Flight research the player gets dialog 17; with it, a cost popup for
                    // the Air Engine opens and the panel closes.
                    if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Flight))
                    {
                        Display(17);
                    }
                    else
                    {
                        // The full game, or a demo where Air.CanBuildAndSeeAirEngine is true, uses
                        // the Air Engine's finalItemCosts; any other demo build uses a fixed list
                        // of 5 Pasta, 5 Machine Parts and 5 Flax.
                        if(!Main.instance.gameData.isSteamDemo || Air.CanBuildAndSeeAirEngine)
                        {
                            // Main game, can always build Air Engine
                            CostPopup.instance.OpenPopup(CostPopupType.AirEngine, BuildingManager.instance.GetBuildingData(BuildingType.Air_Engine).finalItemCosts);
                        }
                        else
                        {
                            // Steam Demo, Air Engine build cost is lower because people never got far enough to use the final recipes
                            CostPopup.instance.OpenPopup(CostPopupType.AirEngine, new CostData[] { new CostData(ItemType.Pasta, 5, 100), new CostData(ItemType.Machine_Parts, 5, 100), new CostData(ItemType.Flax, 5, 100) });
                        }
                        close.Invoke();
                    }
                });
                btn2.onClick.AddListener(delegate
                {
                    close.Invoke();
                });
            }
        }



        // DIALOG 15 - Interact with Air Engine BEFORE achieving END GAME
        else if (index == 15)
        {
            msg = "Climb aboard the Air Engine?";
            btnText1.text = "Yes!";
            btnText2.text = "No";

            btn1.onClick.AddListener(delegate
            {
                // Boards only if the game data already has an Air Engine; otherwise the press just
                // closes the panel through the first listener.
                if (Main.instance.gameData.HasAirEngine)
                {
                    Air.instance.TeleportToAirEngine();
                }
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG END 16 - Begin END GAME and game COMPLETE
        else if (index == 16)
        {
            // Marks the ending as seen when this dialog opens, before the player chooses to
            // continue or watch it.
            Game.current.hasSeenBeyondTheSeaCutscene = true;
            canBeClosedByEscape = false;

            // The ad SDK's HappyTime event fires only when AdButton reports that ads can show.
            if (AdButton.CanShowAds)
            {
                CrazyGames.CrazyEvents.Instance.HappyTime();
            }
            msg = "The Air Engine is launched! We can’t ride it for now, but it supplies us with Hydrogen. These will likely be useful later.";

            SetLocalizedMessage();
            // The reward is fixed at 10 Hydrogen; costData.cost holds that count, and it is what
            // gets printed and added to the inventory.
            int itemQuantity = 10;
            ItemType itemType = ItemType.Hydrogen;
            CostData costData = new CostData(itemType, itemQuantity, 100);


            // Appended after localization so the reward line shows in every language, for example
            // +10 followed by the Hydrogen name and sprite.
            msg = msg + string.Format("\n+{0} ", costData.cost) + Item.GetNameAndSprite(itemType);

            Inventory.instance.AddItem(costData.itemType, costData.cost, true);

            // The localized labels are then filled through SmartFormat with quantity and
            // itemNameAndSprite. SetLocalizedButtonTexts sets btnOptions to Localized, so the tail
            // keeps these formatted labels.
            SetLocalizedButtonTexts();
            SmartData data = new SmartData();
            data.quantity = itemQuantity;
            data.itemNameAndSprite = Item.GetNameAndSprite(itemType);
            btnText1.text = Smart.Format(btnText1.text, data);

            // Continue hides the Air Engine group, closes the end cinematic and brings the main
            // canvas back.
            btn1.onClick.AddListener(ContinuePlayingAfterBuildingAirEngine);


            btn2.onClick.AddListener(delegate
            {
                // Offline the ending loads at once; in an online room dialog 91 warns first that
                // watching it disconnects the player.
                if (PhotonNetwork.OfflineMode)
                {
                    SaveGameAndGoToEndingBeyondTheSeaScene();
                }
                else
                {
                    Display(91);
                }
            });
        }



        // ENDING DIALOG - Left multiplayer is online. You can still leave, but will remove you from this save data.
        else if (index == 91)
        {
            // Yes saves and loads the ending; No resumes play exactly as Continue does in dialog
            // 16.
            msg = "Viewing the ending in multiplayer will <color=blue>disconnect and remove you from this map</color>.<br>Are you sure?";
            btn1.onClick.AddListener(SaveGameAndGoToEndingBeyondTheSeaScene);
            btn2.onClick.AddListener(ContinuePlayingAfterBuildingAirEngine);
        }



        // DIALOG index 17
        else if (index == 17)
        {
            // The test scene uses the literal Flight instead of the research display name.
            string resName = isTestScene ? "Flight" : Toolbox.instance.researchManager.GetData(ResearchType.Flight).displayName;
            msg = "You have not researched <color=blue>" + resName + "</color> yet.";
            btnText1.text = "Got it";
            SetLocalizedMessage();
            // The English text already contains the name and has no placeholder, so Format leaves
            // it as it is; a localized entry receives the name as argument 0.
            msg = string.Format(msg, resName);

            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 18
        else if (index == 18)
        {
            msg = "Enter the submarine?";

            btnText1.text = "Yes";
            btnText2.text = "No";

            btn1.onClick.AddListener(delegate
            {
                // The first ride taken from land plays the submarine cinematic; later rides, or a
                // ride started at sea, teleport directly between land and sea.
                if (!Game.current.hasTakenSubmarineBefore && Toolbox.instance.player.character.isOnLand)
                {
                    FindObjectOfType<SubmarineCinematic>().Play();
                }
                else
                {
                    Toolbox.instance.underwater.TeleportBetweenLandAndSea();
                }
                // Set after the branch so the first ride still sees false.
                Game.current.hasTakenSubmarineBefore = true;
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 19
        else if (index == 19)
        {
            // Routes to one hint by the first unmet step: no Workshop gives 61, no research at all
            // gives 62, Housing not researched gives 63, otherwise 64.
            if(isTestScene)
            {
                Display("isTestScene, lead to 61/62/63/64.");
            }
            else if (Toolbox.instance.buildingManager.GetBuildingCount(BuildingType.Workshop) == 0)
            {
                Display(61);
            }
            else if (Toolbox.instance.researchManager.GetTotalResearchCount() == 0)
            {
                Display(62);
            }
            else if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Housing))
            {
                Display(63);
            }
            else
            {
                Display(64);
            }
            // The chosen hint already ran the full Display, so the outer call skips the tail.
            return;
        }



        // DIALOG index 20
        else if (index == 20)
        {
            // Farmer quest: either answer ends at dialog 22's crop question, through 21 after a
            // refusal.
            msg = "Ever since my farm got wrecked by the <i>Crash</i>, I've had to adapt. It is what it is. I've got food but I lack everything else.\nIf you help me, I can share with you how to grow <color=blue>better foods</color>.";
            btnText1.text = "Okay";
            btnText2.text = "No way";
            btn1.onClick.AddListener(delegate
            {
                Display(22);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(21);
            });
        }

        // DIALOG index 21 (after initially rejecting the farmer)
        else if (index == 21)
        {
            msg = "Well I'd appreciate if you could help but it's okay if you don't want to.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                Display(22);
            });
        }

        // DIALOG index 22 (after accepting quest from old farmer)
        else if (index == 22)
        {
            msg = "I see you have a few farms. What have you been growing?";
            btnText1.text = "Lettuce";
            btnText2.text = "Pine";
            // Either crop answer leads to a trade offer with the same friendship text.
            btn1.onClick.AddListener(delegate { Display(23); });
            btn2.onClick.AddListener(delegate { Display(24); });
        }

        // DIALOG index 23 (Answered suggestion with 'LETTUCE')
        else if (index == 23)
        {
            msg = "Wow! Lettuce is awesome!\n<color=blue>(+20 Friendship)</color>\nI'm sure we can make some trades.";
            AudioPlayer.PlaySound(3);
            btnText1.text = "Let's trade";
            btn1.onClick.AddListener(delegate
            {
                // Opens trading with the trader boat currently present, then closes.
                Toolbox.instance.tradePanel.OpenPanelWithCurrentTraderBoat();
                close.Invoke();
            });
        }

        // DIALOG index 24 (Answered suggestion with 'PINE')
        else if (index == 24)
        {
            msg = "Wow, growing your own trees. That's amazing!\n<color=blue>(+20 Friendship)</color>\nI'm sure we can make some trades.";
            AudioPlayer.PlaySound(3);
            btnText1.text = "Let's trade";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanelWithCurrentTraderBoat();
                close.Invoke();
            });
        }



        // DIALOG index 25 - MECHANIC
        else if (index == 25)
        {
            msg = "We uncovered some scrap that can be used to build a <color=blue>Boatyard</color>. Build a <color=blue>Boatyard</color>?";
            btnText1.text = "Yes";
            btnText2.text = "No";
            btn1.onClick.AddListener(delegate
            {
                // Builds the Boatyard at once with Boating research or when Game.current.HasTrait
                // reports the Mechanic trait; otherwise dialog 26 says what to research.
                if (Game.current.CheckIfHasResearched(ResearchType.Boating) || Game.current.HasTrait(TraitType.Mechanic))
                {
                    Toolbox.instance.storyObjects.BuildBoatyard();
                    close.Invoke();
                }
                else
                {
                    Display(26);
                }
            });

            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }


        // DIALOG index 26
        else if (index == 26)
        {
            // The English text names the enum values directly; a localized entry gets the Boating
            // display name as {0} and the Workshop name as {1}.
            msg = "Research '<color=blue>" + ResearchType.Boating.ToString() + "</color>' at the " + BuildingType.Workshop.ToString() + " to build a boatyard.";
            btnText1.text = "Okay";
            SetLocalizedMessage();
            msg = string.Format(msg, Toolbox.instance.researchManager.GetData(ResearchType.Boating).displayName, BuildingData.GetBuildingName(BuildingType.Workshop));

            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }


        // DIALOG index 27
        else if (index == 27)
        {
            msg = "A sea settlement? No way. I'm a sailor and I can <color=blue>build boats</color>. I have some scraps. If you let me come on board, we can use the scraps to construct a <color=blue>Boatyard</color> with the relevant research.";
            btnText1.text = "Let's build boats!";
            btnText2.text = "Go away";
            btn1.onClick.AddListener(delegate
            {
                // The first settler on the selected boat is copied into a new character, scraps
                // are granted, and the boat then leaves with an empty deploy list.
                bool isMale = Toolbox.instance.boatManager.selectedBoat.settlers[0].isMale;
                string settlerName = Toolbox.instance.boatManager.selectedBoat.settlers[0].name;
                int traitType = Toolbox.instance.boatManager.selectedBoat.settlers[0].traitType;
                int traitLevel = Toolbox.instance.boatManager.selectedBoat.settlers[0].traitLevel;
                Toolbox.instance.characterManager.spawnNewCharacter(settlerName, isMale, traitType, traitLevel);
                Toolbox.instance.storyObjects.GainScraps();
                MultiplayerEvents.instance.leaveBoat(new int[0], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
                close.Invoke();
            });

            // Go away sends the boat off through DismissAndLeaveBoat before closing.
            btn2.onClick.AddListener(delegate
            {
                DismissAndLeaveBoat();
                close.Invoke();
            });
        }



        // DIALOG index 28 (boy and his dog - workshop tier 2 job)
        else if (index == 28)
        {
            // Pirate boy: both questions lead to dead ends that only close.
            msg = "Ahoy! Ye discovered me island, aye me island, 'cause I found it first 'n therefore it's mine!";
            btnText1.text = "What's that machine?";
            btnText2.text = "What's that bird?";
            btn1.onClick.AddListener(delegate { Display(29); });
            btn2.onClick.AddListener(delegate { Display(30); });
        }

        // DIALOG index 29
        else if (index == 29)
        {
            msg = "This machine belongs t' me. I dunno wha' it does, but I crave Pasta. If ye give me Pasta, I will work fer ye.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 30
        else if (index == 30)
        {
            msg = "What bird? I ain't seein' any bird.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 31
        else if (index == 31)
        {
            // Zoologist rescue: yes leads to hiring through 32 or 33, no to 34, which closes
            // without hiring.
            msg = "A boat! Have you come to save me? I'm a <color=blue>Zoologist</color> and I can talk to animals. Not sure why I'm telling you that.\n\nAnyhoo, I'm Zooey, can I come with you?";
            btnText1.text = "Yes";
            btn1.onClick.AddListener(delegate { Display(32);  });
            btnText2.text = "No";
            btn2.onClick.AddListener(delegate { Display(34);  });
        }

        // DIALOG index 32
        else if (index == 32)
        {
            msg = "Thank you so much! Finally I don't have to keep talking to that <i>weird penguin</i> that keeps coming here on his raft.";
            btnText1.text = "Haha";
            btn1.onClick.AddListener(delegate
            {
                // HireZoologist runs inside the listener, after close has already hidden the
                // panel.
                HireZoologist();
                close.Invoke();
            });
            btnText2.text = "What penguin?";
            btn2.onClick.AddListener(delegate { Display(33);  });
        }

        // DIALOG index 33
        else if (index == 33)
        {
            msg = "Oh nothing, it's just a <i>silly penguin</i> that keeps asking for Sushi. 90% sure it was my hallucination.\n\nI mean penguins on rafts? Seriously? Haha.";
            btnText1.text = "Yeah...";
            btn1.onClick.AddListener(delegate
            {
                HireZoologist();
                close.Invoke();
            });
        }

        // DIALOG index 34
        else if (index == 34)
        {
            msg = "I guess I'll stay here and talk to that penguin that keeps coming by on his raft.";
            btnText1.text = "Sounds good";
            btn1.onClick.AddListener(delegate { close.Invoke(); });
        }



        // DIALOG index 35
        else if (index == 35)
        {
            // The text depends on whether a zoologist was rescued; without one, the msgB entry
            // explains how to get one.
            if (Game.current.zoologistRescued)
            {
                msg = "You were expecting a settler on a raft, but instead, a penguin arrives. It makes noises. Thankfully you have a <color=blue>Zoologist</color> to translate what it's saying.";
            }
            else
            {
                msg = "You were expecting a settler on a raft, but instead, a penguin arrives. It makes noises, as though asking for something, but without a <color=blue>Zoologist</color>, you can't understand what it wants.\n\n(You can rescue a Zoologist after you build a Boatyard.)";
                msgEntryKey = "dialog35_msgB";
            }

            btnText1.text = "Translate";
            btn1.onClick.AddListener(delegate
            {
                // Either button marks the raft penguin as met before routing.
                Game.current.hasTalkedToRaftPenguin = true;

                if (Game.current.zoologistRescued)
                {
                    Display(36);
                }
                else
                {
                    Display(39);
                }
            });
            btnText2.text = "Tell it to come back later";
            btn2.onClick.AddListener(delegate
            {
                Game.current.hasTalkedToRaftPenguin = true;
                // Sends the raft away, then shows the come-back-later text.
                DismissAndLeaveBoat();
                Display(40);
            });
        }

        // DIALOG index 36 Choose sushi? Must place 1 Sushi or must lie
        else if (index == 36)
        {
            msg = "The zoologist you saved from Coconut Island is going nuts that you can see her hallucination. She tells you the penguin wants <color=blue>Sushi</color>. What a weird request. How does it even know what a 'sushi' is?";
            btnText1.text = "Give it Sushi";
            btn1.onClick.AddListener(delegate
            {
                // Sushi goes through the inventory check; on success the penguin's raft is
                // destroyed and dialog 38 spawns the penguin on board, otherwise dialog 37.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Sushi, 1, true, true))
                {
                    Toolbox.instance.boatManager.DestroySubBoatType(SubBoatType.Penguin);
                    Display(38);
                }
                else
                {
                    Display(37);
                }
            });
            btnText2.text = "Tell it to wait";
            btn2.onClick.AddListener(delegate { close.Invoke();  });
            btnText3.text = "Tell it to come back later";
            btn3.onClick.AddListener(delegate
            {
                // The third option sends the raft away with an empty deploy list.
                MultiplayerEvents.instance.leaveBoat(new int[0], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
                close.Invoke();
            });
        }

        // DIALOG index 37
        else if (index == 37)
        {
            msg = "Your attempt to lie to the penguin failed. You have no sushi and the penguin's sharp sense of smell points out your lie.";
            btnText1.text = "Oops";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 38
        else if (index == 38)
        {
            msg = "The penguin swallows the sushi. It decides to invite itself on board without your permission.\n\nThankfully he has promised not to eat any settlers or touch your food.";
            btnText1.text = "How nice of it";
            if (!isTestScene)
            {
                // Spawns the penguin at a random spawn position as the dialog opens, outside the
                // test scene.
                Toolbox.instance.characterManager.SpawnNewPenguin(Toolbox.instance.personSpawner.getRandomSpawnPosition());
            }
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 39
        else if (index == 39)
        {
            msg = "Despite your best efforts, you weren't able to understand the penguin.\nIt shakes its head and begins to float away on its little raft and will <color=blue>come back later when you have a Zoologist</color>.";
            btnText1.text = "Aww";
            btn1.onClick.AddListener(delegate
            {
                MultiplayerEvents.instance.leaveBoat(new int[0], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
                close.Invoke();
            });
        }

        // DIALOG index 40
        else if (index == 40)
        {
            msg = "The penguin floats away on its little raft and will <color=blue>come back later when you have a Zoologist</color>.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate { close.Invoke(); });
        }



        // DIALOG index 41 + 42 + 43 mouse wizard
        else if (index == 41)
        {
            // Mouse wizard chain: 41 branches to potions in 42 or to the mouse in 43; 42 leads to
            // the trade offers in 44 directly or in 45 through 48.
            msg = "I sense a disturbance in the- Holy heck do you have a lot of bones! I have some really enchanted items you're gonna want! If you have a cauldron, you can brew potions!";
            btnText1.text = "Potions?";
            btnText2.text = "Is that a giant mouse?";
            btn1.onClick.AddListener(delegate { Display(42); });
            btn2.onClick.AddListener(delegate { Display(43); });
        }

        // DIALOG index 42
        else if (index == 42)
        {
            msg = "Potions are magical items that grant you a pathway to many abilities some consider to be ... <i>unnatural</i>.";
            btnText1.text = "I don't believe you";
            btn1.onClick.AddListener(delegate { Display(44); });
            btnText2.text = "Is it possible to learn this power?";
            btn2.onClick.AddListener(delegate { Display(48); });
        }

        // DIALOG index 43
        else if (index == 43)
        {
            // Records the mouse talk so later offers leave that question out.
            hasSeenMouseConversation = true;
            msg = "Yes that is a giant mouse. That sneaky thing drank my darn growth potion and now I have to feed it thrice as much cheese. Jeez.";
            btnText1.text = "A growth potion?";
            btn1.onClick.AddListener(delegate { Display(42);});
        }

        // DIALOG index 44
        else if (index == 44)
        {
            msg = "Well suit yourself! I'd tell you the tragedy of Deaf Froggy the Wise but you won't believe it.\nAnyway, the items I have are extremely rare and I'll be here if you wanna trade.";
            btnText1.text = "Let's trade";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanelWithCurrentTraderBoat();
                close.Invoke();
            });
            // The mouse question is offered only once. When already seen, clearing
            // canLocalizeBtn2Text keeps the second label empty through the localization tail, so
            // that button stays hidden.
            if (!hasSeenMouseConversation)
            {
                btnText2.text = "Is that a giant mouse?";
                btn2.onClick.AddListener(delegate { Display(46); });
            }
            else
            {
                canLocalizeBtn2Text = false;
            }
        }

        // DIALOG index 45
        else if (index == 45)
        {
            msg = "Interesting? Wait till you hear about the tragedy of Deaf Froggy the Wise! Anyway, want to take a look at the rare goodies I have?";
            btnText1.text = "Let's trade";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanelWithCurrentTraderBoat();
                close.Invoke();
            });
            // Offers the mouse question only if it has not been seen; unlike dialog 44,
            // canLocalizeBtn2Text stays true here.
            if (!hasSeenMouseConversation)
            {
                btnText2.text = "Is that a giant mouse?";
                btn2.onClick.AddListener(delegate { Display(46); });
            }
        }

        // DIALOG index 46
        else if (index == 46)
        {
            hasSeenMouseConversation = true;
            msg = "Yes that is a giant mouse. That sneaky thing drank my darn growth potion and now I have to feed it thrice as much cheese. Jeez.";
            btnText1.text = "Yikes";
            btn1.onClick.AddListener(delegate { Display(47);});
            btnText2.text = "That's unlucky";
            btn2.onClick.AddListener(delegate { Display(47); });
        }

        // DIALOG index 47
        else if (index == 47)
        {
            hasSeenMouseConversation = true;
            msg = "Anyway, enough about me. If you're interested, I can show you my goods.";
            btnText1.text = "Sure!";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanelWithCurrentTraderBoat();
                close.Invoke();
            });
            btnText2.text = "No thanks!";
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 48
        else if (index == 48)
        {
            msg = "Only from the best! Which is why you're lucky to have met me!";
            btnText1.text = "Interesting...";
            btn1.onClick.AddListener(delegate { Display(45); });
        }



        // DIALOG index 49 - Chicken and Peacock
        else if (index == 49)
        {
            // Chicken and peacock raft: grabbing leads to the choice in 50, a mealworm to 51 or
            // 59, ten feeds to 52 or 60.
            msg = "A healthy chicken stranded with a peacock arrives. Where did they come from? They look well fed and are on the plump side.";
            btnText1.text = "Grab them";
            btn1.onClick.AddListener(delegate
            {
                Display(50);
            });
            btnText2.text = "Feed them 1 Mealworm";
            btn2.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Mealworm, 1, true, true))
                {
                    Display(51);
                }
                else
                {
                    Display(59);
                }
            });
            btnText3.text = "Feed them 10 Chicken Feeds";
            btn3.onClick.AddListener(delegate
            {
                // Ten feeds are only counted here; the check in dialog 52's grab button is where
                // they are asked for.
                if (Inventory.instance.getItemCount(ItemType.Chicken_Feed) >= 10)
                {
                    Display(52);
                }
                else
                {
                    Display(60);
                }
            });

            // The message is localized now and the item sprites are appended to the second and
            // third labels; btnOptions stays Custom, so the tail may still replace those labels
            // from their entry keys.
            SetLocalizedMessage();
            btnText2.text += " " + Item.GetSprite(ItemType.Mealworm);
            btnText3.text += " " + Item.GetSprite(ItemType.Chicken_Feed);
        }

        // DIALOG index 57
        else if (index == 57)
        {
            // Single-chicken variant: the third option needs only one feed and leads to 58 instead
            // of 52.
            msg = "A healthy but stranded chicken arrives. Where did it come from? It looks well fed and is on the plump side.";
            btnText1.text = "Grab it";
            btn1.onClick.AddListener(delegate
            {
                Display(50);
            });
            btnText2.text = "Feed it 1 Mealworm";
            btn2.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Mealworm, 1, true, true))
                {
                    Display(51);
                }
                else
                {
                    Display(59);
                }
            });
            btnText3.text = "Feed it 1 Chicken Feed";
            btn3.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Chicken_Feed, 1, true, true))
                {
                    Display(58);
                }
                else
                {
                    Display(60);
                }
            });

            // Same localizing step as dialog 49, with the same sprites appended.
            SetLocalizedMessage();
            btnText2.text += " " + Item.GetSprite(ItemType.Mealworm);
            btnText3.text += " " + Item.GetSprite(ItemType.Chicken_Feed);
        }



        // DIALOG index 50
        else if (index == 50)
        {
            msg = "Who do you want to grab first?";
            btnText1.text = "Grab the Chicken";
            btn1.onClick.AddListener(delegate
            {
                Display(53);
            });
            btnText2.text = "Grab the Peacock";
            btn2.onClick.AddListener(delegate
            {
                Display(54);
            });
            // Sprites for the chicken and the peacock are appended to the two grab labels.
            SetLocalizedMessage();
            btnText1.text += " " + Item.GetSprite(ItemType.Chicken);
            btnText2.text += " " + Item.GetSprite(ItemType.Big_Peacock);
        }

        // DIALOG index 51
        else if (index == 51)
        {
            // If the peacock is still shown on the raft, the text where it flies off is used;
            // otherwise the msgB entry. The tail formats either localized entry with the chicken
            // sprite as {0} and the egg sprite as {1}.
            if(!isTestScene && Toolbox.instance.boatManager.boatBeingTalkedToInDialog.peacock.activeSelf)
            {
                msg = "The flighty chicken took the mealworm and laid an <color=blue>egg</color>. Nothing was left for the peacock. The chicken jumped into your arms, but the unsatisfied peacock flapped its wings. The raft drifts away.";
            }
            else
            {
                msg = "The flighty chicken took the mealworm and laid an <color=blue>egg</color>. The chicken jumped into your arms.";
                msgEntryKey = "dialog51_msgB";
            }
            // Reward lines are appended to the English text; the localized path gets its sprites
            // from the special case at the end of Display instead.
            msg = msg + "\n\n+1 Chicken " + Item.GetSprite(ItemType.Chicken) + "\n+1 Egg " + Item.GetSprite(ItemType.Egg);
            btnText1.text = "Nice";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            // Rewards and the boat's departure happen as soon as the dialog opens, not on a
            // button.
            Inventory.instance.AddItem(ItemType.Egg, 1, true);
            Inventory.instance.AddItem(ItemType.Chicken, 1, true);
            DismissAndLeaveBoat();
        }

        // DIALOG index 52
        else if (index == 52)
        {
            msg = "You spray an enormous feast for the chicken and peacock. They fight for the food. It's a frenzy! Now they're both bloated and barely able to move.";
            btnText1.text = "Grab the two fat birds";
            btn1.onClick.AddListener(delegate
            {
                // The two birds are only granted if the ten feeds pass the check; otherwise the
                // press just closes.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Chicken_Feed, 10, true, true))
                {
                    Display(56);
                }
            });
        }

        // DIALOG index 53
        else if (index == 53)
        {
            // Chicken caught, peacock lost: the boat leaves when this opens and the chicken is
            // added at the end of the branch.
            msg = "You got the chicken but the peacock panicked and the raft floated away. Well, at least you got the chicken!\n\n+1 Chicken " + Item.GetSprite(ItemType.Chicken);
            SetLocalizedMessage();
            msg = string.Format(msg, Item.GetSprite(ItemType.Chicken));
            DismissAndLeaveBoat();
            btnText1.text = "Sad";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btnText2.text = "Come back!";
            btn2.onClick.AddListener(delegate
            {
                Display(55);
            });
            Inventory.instance.AddItem(ItemType.Chicken, 1, true);
        }

        // DIALOG index 54
        else if (index == 54)
        {
            // The peacock escapes and the boat leaves on opening; nothing is added.
            msg = "The peacock was too agile for you. It flapped its wings and the raft began to float away.";
            DismissAndLeaveBoat();
            btnText1.text = "Sad";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btnText2.text = "Come back!";
            btn2.onClick.AddListener(delegate
            {
                Display(55);
            });
        }

        // DIALOG index 55
        else if (index == 55)
        {
            msg = "You exclaim out into the ocean for the raft to return. Obviously, it did not. You have no idea why you thought that would work.";
            btnText1.text = "Very sad";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 56
        else if (index == 56)
        {
            // Fixed 5 eggs, plus one chicken and one peacock, and the peacocks counter rises by 1.
            int egg = 5;
            msg = "The birds are too fat to move, but still fit nicely into your inventory. You also find they have laid <color=blue>a few eggs</color>.\nTurns out chickens and peacocks lay the same type of eggs here!";
            msgEntryKey = "dialog56_msg";
            SetLocalizedMessage();
            // Reward lines are appended after the lookup so they show in any language.
            msg = msg + "\n+1 " + Item.GetSprite(ItemType.Chicken) + "\n+1 " + Item.GetSprite(ItemType.Big_Peacock) + string.Format("\n+{0} ", egg) + Item.GetSprite(ItemType.Egg);
            btnText1.text = "Wow!";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
               
            });
            Inventory.instance.AddItem(ItemType.Big_Peacock, 1, true);
            Inventory.instance.AddItem(ItemType.Chicken, 1, true);
            Inventory.instance.AddItem(ItemType.Egg, egg, true);
            Game.current.peacocks += 1;
            DismissAndLeaveBoat();
        }

        // DIALOG index 58
        else if (index == 58)
        {
            // Integer Random.Range(2, 4) gives 2 or 3 eggs.
            int numEggsLaid = UnityEngine.Random.Range(2, 4);
            // The English text is fully built here; a localized entry receives egg count, chicken
            // sprite and egg sprite as {0} to {2}.
            msg = string.Format("The Chicken Feed made the chicken so full, it laid {0} eggs!", numEggsLaid) + "\n+1 Chicken" + Item.GetSprite(ItemType.Chicken) + string.Format("\n+{0} Eggs", numEggsLaid) + Item.GetSprite(ItemType.Egg);
            SetLocalizedMessage();
            msg = string.Format(msg, numEggsLaid, Item.GetSprite(ItemType.Chicken), Item.GetSprite(ItemType.Egg));
            btnText1.text = "Take Chicken and Eggs";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            Inventory.instance.AddItem(ItemType.Egg, numEggsLaid, true);
            Inventory.instance.AddItem(ItemType.Chicken, 1, true);
            DismissAndLeaveBoat();
        }

        // DIALOG index 59
        else if (index == 59)
        {
            msg = "You reach into your pocket and realise you do not have any Mealworms.";
            btnText1.text = "Oops!";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 60
        else if (index == 60)
        {
            msg = "You reach into your pocket and realise you do not have enough Chicken Feed.";
            btnText1.text = "Oops!";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 61
        else if (index == 61)
        {
            msg = "If I were you, I'd start by building a workshop.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                // Each hint resets the camera before closing.
                Toolbox.instance.resetCamera();
                close.Invoke();
            });
        }

        // DIALOG index 62
        else if (index == 62)
        {
            msg = "Tsk, you haven't even researched anything! How are you going to learn to build a house?";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.resetCamera();
                close.Invoke();
            });
        }

        // DIALOG index 63
        else if (index == 63)
        {
            msg = "If you're wondering how to build a <color=blue>House</color>, perhaps the workshop has answers.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.resetCamera();
                close.Invoke();
            });
        }

        // DIALOG index 64
        else if (index == 64)
        {
            msg = "Oh, you researched Housing! You can build a house by selecting the '<color=blue>People</color>' button at the bottom.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.resetCamera();
                close.Invoke();
            });
        }



        // DIALOG index 65
        else if (index == 65)
        {
            // Reached from dialog 10 when neither poop nor guidebook came up; Yes tries another
            // fish through the same roll.
            msg = "You watched eagerly as the penguin gobbled the fish, but nothing exciting happened after that.\nDo you want to feed it another fish?";
            btnText1.text = "Yes";
            btnText2.text = "No";

            btn1.onClick.AddListener(delegate
            {
                TryToFeedPenguinFish();
            });

            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 66 Demo Sign
        else if (index == 66)
        {
            // Demo sign: reading opens the demo end canvas before closing.
            msg = "You find a lonely sign. It appears to tell you that you have reached the end of the game demo. There is also a message from the developer.";
            btnText1.text = "Read message";
            btnText2.text = "No, this game sucks";
            btn1.onClick.AddListener(delegate
            {
                SteamDemoSign.instance.ShowSteamGameDemoEndCanvas();
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 67 Demo Chest bird nest
        else if (index == 67)
        {
            // Yes opens the same demo end canvas as the sign.
            msg = "A giant bird! Is it a dinosaur? You can't really tell, but there is something sparkling beneath its feet. Pull it out?";
            btnText1.text = "Yes";
            btnText2.text = "No";
            btn1.onClick.AddListener(delegate
            {
                SteamDemoSign.instance.ShowSteamGameDemoEndCanvas();
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 68 Demo Chest bird nest
        else if (index == 68)
        {
            // Gives one Cart Part on opening and records that the nest was searched.
            msg = "You pull out a shiny engine part. It might come in useful later.";
            SetLocalizedMessage();
            msg = msg + "\n+1 " + Item.GetSprite(ItemType.Cart_Part);
            Inventory.instance.AddItem(ItemType.Cart_Part, 1, true);
            Game.current.hasGotEnginePartFromBirdNest = true;
            btnText1.text = "Yay!";
            btnText2.text = "Useless thing";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 69 Demo Chest bird nest
        else if (index == 69)
        {
            msg = "You're not sure if this is a giant bird or a dinosaur. It is unclear where it came from.";
            btnText1.text = "Hmm";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 70 - Invalid location to build ladder
        else if (index == 70)
        {
            msg = "Oops! Cow Island is not available to explore yet. Please try the other island!";
            btnText1.text = "Sad";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 71
        else if (index == 71)
        {
            // The localized entry, or this English text when localization is off, receives the
            // String and Hook names with sprites as {0} and {1}.
            msg = "You need to place a {0} and a {1} to climb up there. Proceed?";
            SetLocalizedMessage();
            msg = string.Format(msg, Item.GetNameAndSprite(ItemType.String), Item.GetNameAndSprite(ItemType.Hook));
            btnText1.text = "Yes";
            btnText2.text = "No";
            btn1.onClick.AddListener(delegate
            {
                // Both items are checked together; only on success is the hook flag set and the
                // player put onto dock index 4, and the panel closes either way.
                CostData[] costs = new CostData[]{ new CostData(ItemType.String, 1, 100), new CostData(ItemType.Hook, 1, 100) };
                if (Inventory.instance.CheckIfEnoughItems(costs, true))
                {
                    Game.current.hasBuiltHookToCowIsland = true;
                    Toolbox.instance.dockManager.GetDockByIndex(4).AlightAndStandOnDock();
                    Toolbox.instance.dockManager.GetDockByIndex(4).UpdateActiveObjects();
                }
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 72
        else if (index == 72)
        {
            msg = "Hey! I only go by the name of Alf.\n\nDo you think I'm a Pokemon?";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 73
        else if (index == 73)
        {
            msg = "Bot does not need gifts. Maybe a battery or a pair of legs would make it go faster but it has no feelings.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 74
        else if (index == 74)
        {
            msg = "I am tired of trying to gift items for you. You clearly have nothing worth gifting.\n\nThe gift button will now retire and go on permanent vacation.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 75
        else if (index == 75)
        {
            msg = "The dog barks excitedly until it realises you have no bone.";
            btnText1.text = ":(";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 76
        else if (index == 76)
        {
            msg = "(You turn the Lighthouse on and its light pierces the sky.\nIn the distance, a small boat steers itself toward your lighthouse.)";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate { close.Invoke(); });
        }

        // DIALOG index 77
        else if (index == 77)
        {
            msg = "The dog barks excitedly. If only you had a bone for it.";
            btnText1.text = ":/";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 78
        else if (index == 78)
        {
            msg = "The animal is already happy to be with you and does not need any gifts.";
            btnText1.text = "<3";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 79
        else if (index == 79)
        {
            msg = "The rabbit snuggles comfortably in the grass. It just wants to do its thing.";
            btnText1.text = "How lovely";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 80
        else if (index == 80)
        {
            msg = "It's night time. We can only launch in the day.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 81
        else if (index == 81)
        {
            // Trade thank-you dialogs 81 to 87 all localize first and then append the trade
            // panel's friendshipGainedStringTmp, so the friendship line follows the text in any
            // language.
            msg = "Wow, thanks for the extra items! Feel free to purchase my <color=blue>Hammer</color>!\nIt helps you craft steel more easily at Smelters!";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 82
        else if (index == 82)
        {
            msg = "You just gave me a bunch of extra stuff. Are you loaded?";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Yes";
            btnText2.text = "Not anymore";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 83
        else if (index == 83)
        {
            msg = "That is an insane number of freebies!!!";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Glad you like it";
            btnText2.text = "I did it for friendship";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 84
        else if (index == 84)
        {
            msg = "That is a lot of extra items you just gave me. This will really help me out.";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "No problem";
            btnText2.text = "Duh";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 85
        else if (index == 85)
        {
            msg = "Wow, you threw in some extra goodies. Thanks!";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Welcome";
            btnText2.text = "Cool";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 86
        else if (index == 86)
        {
            msg = "It was a pleasure to trade with you!";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Pleasure is mine.";
            btnText2.text = "Yea yea";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 87
        else if (index == 87)
        {
            msg = "It was nice trading with you.";
            SetLocalizedMessage();
            msg += Toolbox.instance.tradePanel.friendshipGainedStringTmp;
            btnText1.text = "Same";
            btnText2.text = "Meh";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
            btn2.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }
        // DIALOG index 88
        else if (index == 88)
        {
            // Trader greetings 88 to 90 only close; no trade panel opens from these buttons.
            msg = "I'm not interested in coming on board. But I salvaged some tech from an <i>abandoned lab</i> not too far from here. You may be interested in the <color=blue>blueprints</color> I found, that is if you can afford it.";
            btnText1.text = "Trade";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 89
        else if (index == 89)
        {
            msg = "Hey! Nice settlement, but I'm not one to move in. I'm a scavenger of the sea! Are you wondering how to get more steel?\n\nWell I have steel, but you're going to have to give me some valuables in return. How about we <color=blue>trade</color>?";
            btnText1.text = "Trade";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 90
        else if (index == 90)
        {
            msg = "Wow a town in the middle of the ocean? That's sick. Speaking of which if you need to treat any injured settlers, I have just the right things!\n\nWell, except this <color=blue>Broken Radio</color> that I found. That can't treat anything, heh! I might sell it to you if you're trustworthy.";
            btnText1.text = "Okay";
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 92 - Not enough ITEM TO KICK
        // DIALOG index 93 - Not enough ITEM TO KICK
        else if (index == 92 || index == 93)
        {
            // This and most kick dialogs below carry no English text; message and labels come only
            // from the localized entries in the tail.
            btnOptions = BtnOptions.Okay;
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }

        // DIALOG index 94 - Kick settler - Yes/no
        else if (index == 94)
        {
            // Confirm goes to 96, cancel to 95.
            btn1.onClick.AddListener(delegate
            {
                Display(96);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(95);
            });
        }

        // DIALOG index 95 - Kick settler - Oops
        else if (index == 95)
        {
            btnOptions = BtnOptions.Okay;
        }



        // DIALOG index 96 - Kick settler - Have you kicked the body out?
        else if (index == 96)
        {
            btnOptions = BtnOptions.Okay;
            // Okay removes the settler through KickSelectedSettler.
            btn1.onClick.AddListener(delegate
            {
                KickSelectedSettler();
            });
        }

        // DIALOG index 97 - Give warm blanket
        else if (index == 97)
        {
            // The blanket gift costs 5 Pasta after Mass Production research, otherwise 5 Soup.
            if (Game.current.CheckIfHasResearched(ResearchType.Mass_Production))
            {
                AssignDelegatesToKickSettlerIfEnoughItems(ItemType.Pasta, 5);
            }
            else
            {
                AssignDelegatesToKickSettlerIfEnoughItems(ItemType.Soup, 5);
            }
        }

        // DIALOG index 98 - Flowers
        else if (index == 98)
        {
            AssignDelegatesToKickSettlerIfEnoughItems(ItemType.Purified_Water, 15);
        }

        // DIALOG index 99 - Gift
        else if (index == 99)
        {
            // Beer is the only gift whose confirm leads to dialog 109 rather than 110 to 112.
            AssignDelegatesToKickSettlerIfEnoughItems(ItemType.Beer, 5);
        }

        //DIALOG index 100 - Display text after CLICKING Submit, but BEFORE confirmation
        else if (index == 100)
        {
            // Confirming the offering leads to 101.
            btn1.onClick.AddListener(delegate
            {
                Display(101);
            });
        }

        // DIALOG index 101 - Display dropping off the offering and then kicking corpse out
        else if (index == 101)
        {
            btn1.onClick.AddListener(delegate
            {
                // Removes the settler, then shows the grave message in 102.
                KickSelectedSettler();
                Display(102);
            });
        }

        //DIALOG index 102 - after kicking settler, display grave message and wait for confirmation
        else if (index == 102)
        {
            SetLocalizedMessage();
            // Localized keeps the ??? label from being replaced by the tail, and {0} of the
            // message gets the settler's name.
            btnOptions = BtnOptions.Localized;
            btnText1.text = "???";
            msg = string.Format(msg, characterBeingKicked.displayName);
        }

        // DIALOG index 103 - after CONFIRMING go to another grave message explaining what has been done
        else if (index == 103)
        {
            // The label comes from its key and receives the settler's name as {0}.
            SetLocalizedButtonTexts();
            btnText1.text = string.Format(btnText1.text, characterBeingKicked.displayName);
            btn1.onClick.AddListener(delegate
            {
                Display(104);
            });
        }

        // DIALOG index 104 - After CONFIRMING you get written (meta) text
        else if (index == 104)
        {
            SetLocalizedMessage();
            msg = string.Format(msg, characterBeingKicked.displayName);
            // Items are taken and listed before KickSelectedSettler runs, while
            // characterBeingKicked still refers to the settler; each line reads minus the count,
            // then the name and sprite.
            foreach (CostData costData in LoseHungerThirstHappiness.StealItemsFromPlayerInventory(characterBeingKicked))
            {
                msg += "\n-" + costData.cost.ToString() + " " + Item.GetNameAndSprite(costData.itemType);
            }
            btnOptions = BtnOptions.Localized;
            btnText1.text = "<sprite name=Angry_Face>";
            btnText2.text = ":(";

            // Kicks on opening, so both buttons only close.
            KickSelectedSettler();
        }

        // DIALOG index 105
        else if (index == 105)
        {
            AssignDelegatesToKickSettlerIfEnoughItems(ItemType.Magic_Shroom, 1);
        }

        // DIALOG index 106-113 - Final Gifts Elsewhere
        else if (index == 106)
        {
            ItemType giftItemType;
            int giftItemQuantity;
            // Six possible gifts, or two in the demo build.
            int gifts = 6; 
            if(Main.instance.gameData.isSteamDemo)
            {
                gifts = 2;
            }
            // The settler's index picks the gift: index 14 gives 14 % 6 = 2, three Sushi; in the
            // demo 14 % 2 = 0, fifteen Lullaby through the default arm.
            int giftIndex = characterBeingKicked.index % gifts;
            switch (giftIndex)
            {
                default: // Index 0 - baby
                    giftItemType = ItemType.Lullaby;
                    giftItemQuantity = 15;
                    break;
                case 1:
                    giftItemType = ItemType.Fruit_Punch;
                    giftItemQuantity = 5;
                    break;
                case 2: // Dog
                    giftItemType = ItemType.Sushi;
                    giftItemQuantity = 3;
                    break;
                case 3:
                    giftItemType = ItemType.Cotton_Plant;
                    giftItemQuantity = 5;
                    break;
                case 4: // Eco Bee 
                    giftItemType = ItemType.Ecobee; 
                    giftItemQuantity = 3;
                    break;
                case 5:
                    giftItemType = ItemType.Rod_Of_Primogenesis;
                    giftItemQuantity = 3;
                    break;
            }
            AssignDelegatesToKickSettlerIfEnoughItems(giftItemType, giftItemQuantity);
        }

        // DIALOG index 107 - no kicks at PEOPLE CAFE or CANT KICK VISITORS
        else if (index == 107 || (index >= 110 && index <= 113))
        {
            // Okay-only notices whose text comes from their localized entries.
            btnOptions = BtnOptions.Okay;
        }

        // DIALOG index 108 - FINAL GIFT for pet elsewhere
        else if (index == 108)
        {
            ItemType giftItemType = ItemType.Chicken;
            // The gift count grows with content outside the demo build: 2 by default, 3 with cows,
            // 4 with mice, and mice win when both are present.
            int gifts = 2; // End demo is default
            if (Main.instance.gameData.hasCows && !Main.instance.gameData.isSteamDemo)
            {
                gifts = 3;
            }
            if (Main.instance.gameData.hasMice && !Main.instance.gameData.isSteamDemo)
            {
                gifts = 4;
            }
            // Name length picks the gift: a 6-letter name with 4 gifts gives 2, Cattle Feed; with
            // 2 gifts it gives 0, a Chicken.
            int giftIndex = characterBeingKicked.charName.Length % gifts;
            switch (giftIndex)
            {
                default: // Index 0
                    giftItemType = ItemType.Chicken;
                    break;
                case 1: //Cat
                    giftItemType = ItemType.Cup_of_Milk;
                    break;
                case 2: // Bull
                    giftItemType = ItemType.Cattle_Feed;
                    break;
                case 3: // Mouse
                    giftItemType = ItemType.Mouse_Bait;
                    break;
            }
            AssignDelegatesToKickSettlerIfEnoughItems(giftItemType, 1);
        }

        // DIALOG index 109 - PEOPLE CAFE
        else if (index == 109)
        {
            // The cafe notice formats the settler's name into {0}.
            SetLocalizedMessage();
            msg = string.Format(msg, characterBeingKicked.displayName);
            btnOptions = BtnOptions.Okay;
        }



        // DIALOG END index 114 - Final choice for player - Restart scene for multiplayer
        else if (index == 114)
        {
            // yesOrNo gives the general Yes and No labels; Yes goes to 115, No to 116.
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                Display(115);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(116);
            });
        }
        // DIALOG END index 115 - Final choice for player - Restart scene - chosen Yes
        else if (index == 115 || index == 116)
        {
            // Both end notices show a fixed :[ label, kept by Localized.
            btnOptions = BtnOptions.Localized;
            btnText1.text = ":[";
        }
        // DIALOG END index 117 - Leaving ending cutscene back to boat
        else if (index == 117)
        {
            btnOptions = BtnOptions.Okay;
        }



        // DIALOG index 118 - Confirm key is used and reveal cave and reversion to black skeleton.
        else if (index == 118)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Records the key use and plays the gate animation before showing 119.
                Game.current.hasUsedKeyToUnlockCave = true;
                Toolbox.instance.storyObjects.skullGate.PlayOpenDoorAnimation();
                Display(119);
            });
        }
        // DIALOG index 119 - Cave opens and can STORE ITEMS! or Go To The Cave (Place)
        else if (index == 119)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Both scene changes go through FadeBlackscreen with the scene name: 119 loads
                // CaveScene, 120 loads GameScene.
                FadeBlackscreen.instance.LoadSceneAsync("CaveScene");
                close.Invoke();
            });
        }
        // DIALOG index 120 - Cave opens and can STORE ITEMS! or Go To The Cave (Origin)
        else if (index == 120)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                FadeBlackscreen.instance.LoadSceneAsync("GameScene");
                close.Invoke();
            });
        }
        // DIALOG index 121
        else if (index == 121)
        {
            btnOptions = BtnOptions.Okay;
            btn1.onClick.AddListener(delegate
            {
                close.Invoke();
            });
        }



        // DIALOG index 122 - ordinary dialog, does not transition anywhere automatically
        else if (index == 122)
        {
            btnOptions = BtnOptions.Okay;
            btn1.onClick.AddListener(delegate { close.Invoke();  });
        }



        // DIALOG index 123 - Discover chest plot
        else if (index == 123)
        {
            // Routes by the saved chest state so a returning player resumes the right step: one
            // chest checked goes to 124, one opened to 125, both checked to 126; any other state
            // offers left or right.
            if (Game.current.raftChestState == RaftChestState.Checked_Left || Game.current.raftChestState == RaftChestState.Checked_Right)
            {
                Display(124);
                return;
            }
            else if (Game.current.raftChestState == RaftChestState.Opened_Left || Game.current.raftChestState == RaftChestState.Opened_Right)
            {
                Display(125);
                return;
            }
            else if (Game.current.raftChestState == RaftChestState.Checked_Both_Left_First || Game.current.raftChestState == RaftChestState.Checked_Both_Right_First)
            {
                Display(126);
                return;
            }
            else
            {
                btn1.onClick.AddListener(delegate
                {
                    // The pick is saved before dialog 124 reads it.
                    Game.current.raftChestState = RaftChestState.Checked_Left;
                    Display(124);
                });

                btn2.onClick.AddListener(delegate
                {
                    Game.current.raftChestState = RaftChestState.Checked_Right;
                    Display(124);
                });
            }
        }



        // DIALOG index 124 - 1st chest decision - choose left or right
        else if (index == 124)
        {
            SetLocalizedMessage();

            // Two SmartData entries for the chests: [0] is the left chest's 20 Raw Fish, [1] the
            // right chest's 3 Herbal Salve, both with Alf's name.
            SmartData[] chestOpenData = new SmartData[]
            {
                new SmartData { rewardCountAndItem = "<color=blue>20 " + Item.GetNameAndSprite(ItemType.Raw_Fish) + "</color>", alfName = LoadNameStrings.GetAlfName() },
                new SmartData { rewardCountAndItem = "<color=blue>3 " + Item.GetNameAndSprite(ItemType.Herbal_Salve) + "</color>", alfName = LoadNameStrings.GetAlfName() },
            };

            if (Game.current.raftChestState == RaftChestState.Checked_Left)
            {
                msg = Smart.Format(msg, chestOpenData[0]);
            }
            else
            {
                msg = Smart.Format(msg, chestOpenData[1]);
            }

            // The second label is formatted with Alf's name; SetLocalizedButtonTexts sets
            // Localized so the tail keeps it.
            SetLocalizedButtonTexts();
            SmartData chestKeepData = new SmartData();
            chestKeepData.alfName = LoadNameStrings.GetAlfName();
            btnText2.text = Smart.Format(btnText2.text, chestKeepData);

            btn1.onClick.AddListener(delegate
            {
                // Opening turns Checked_Left into Opened_Left and any other state into
                // Opened_Right, then grants the matching reward.
                Game.current.raftChestState = (Game.current.raftChestState == RaftChestState.Checked_Left) ? RaftChestState.Opened_Left : RaftChestState.Opened_Right;
                if (Game.current.raftChestState == RaftChestState.Opened_Left)
                {
                    Inventory.instance.AddItem(ItemType.Raw_Fish, 20, true);
                }
                else
                {
                    Inventory.instance.AddItem(ItemType.Herbal_Salve, 3, true);
                }
                Display(125);
            });

            btn2.onClick.AddListener(delegate
            {
                // Leaving the first chest records which one was checked first, which dialog 126
                // uses to pick its text.
                Game.current.raftChestState = (Game.current.raftChestState == RaftChestState.Checked_Left) ? RaftChestState.Checked_Both_Left_First : RaftChestState.Checked_Both_Right_First;
                Display(126);
            });
        }



        // DIALOG index 125 - 2nd chest decision after taking from first chest
        // DIALOG index 126 - 2nd chest decision after leaving first chest
        else if (index == 125 || index == 126)
        {
            SetLocalizedMessage();

            // Entry [0] leaves alfName empty while [1] fills it.
            SmartData[] chestOpenLaterData = new SmartData[]
            {
                new SmartData { alfName = "", rewardCountAndItem = "<color=blue>20 " + Item.GetNameAndSprite(ItemType.Raw_Fish) + "</color>" },
                new SmartData { alfName = LoadNameStrings.GetAlfName(), rewardCountAndItem = "<color=blue>3 " + Item.GetNameAndSprite(ItemType.Herbal_Salve) + "</color>" },
            };

            // Left paths use the fish entry, right paths the salve entry.
            if (Game.current.raftChestState == RaftChestState.Opened_Left || Game.current.raftChestState == RaftChestState.Checked_Both_Left_First)
            {
                msg = Smart.Format(msg, chestOpenLaterData[0]);
            }
            else
            {
                msg = Smart.Format(msg, chestOpenLaterData[1]);
            }
            // The +1 line is always shown, but the item is added only while the player holds none,
            // so repeating this dialog never leaves more than one from here.
            msg = msg + "\n\n<color=blue>+1 " + Item.GetNameAndSprite(ItemType.True_Purified_Water) + "</color>";

            if(Inventory.instance.getItemCount(ItemType.True_Purified_Water) < 1)
            {
                Inventory.instance.AddItem(ItemType.True_Purified_Water, 1, true);
            }

            btn1.onClick.AddListener(delegate
            {
                // Either button sends the chest raft away.
                DismissAndLeaveBoat();
                close.Invoke();
            });

            btn2.onClick.AddListener(delegate
            {
                DismissAndLeaveBoat();
                close.Invoke();
            });
        }




        // DIALOG index 127 - Come to Alf for Lighthouse (NOT BLACKBOX)
        else if (index == 127)
        {
            // Alf's name fills the message and both labels through SmartFormat.
            SetLocalizedMessage();

            SetLocalizedButtonTexts();
            SmartData data = new SmartData();
            data.alfName = LoadNameStrings.GetAlfName();
            msg = Smart.Format(msg, data);
            btnText1.text = Smart.Format(btnText1.text, data);
            btnText2.text = Smart.Format(btnText2.text, data);

            btn1.onClick.AddListener(delegate
            {
                Display(128);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(129);
            });
        }

        // DIALOG index 128 - Ive accepted the lighthouse BUT obtained the black box
        // DIALOG index 129 - Ive accepted the lighthouse AND obtained the black box
        else if (index == 128 || index == 129)
        {
            SetLocalizedMessage();

            SetLocalizedButtonTexts();
            SmartData data = new SmartData();
            data.alfName = LoadNameStrings.GetAlfName();
            // These two variants also get the Blackbox sprite as itemSprite.
            data.itemSprite = Item.GetSprite(ItemType.Blackbox);
            msg = Smart.Format(msg, data);
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                Display(131);
            });
        }

        // DIALOG index 130 - Come to Alf for Lighthouse BUT black box once - YES EXIST
        else if (index == 130)
        {
            // Dialog 130 leads back to 127.
            btn1.onClick.AddListener(delegate
            {
                Display(127);
            });
        }



        // DIALOG index 131 - Send a lighthouse, and return the black box OR NOT BLACKBOX
        else if (index == 131)
        {
            SetLocalizedMessage();

            // The reward line goes before the message; without Astro Island an orange note from
            // LoadItemStrings is appended.
            msg = "+1 " + Item.GetSprite(ItemType.Blackbox) + "\n" + msg;
            if (!Main.instance.gameData.hasAstroIsland)
            {
                msg += "\n\n<color=orange>" + LoadItemStrings.GetKey("blackboxTempText") + "</color>";
            }

            // The Blackbox is granted and the wreckage flag set as soon as this opens.
            Inventory.instance.AddItem(ItemType.Blackbox, 1, true);
            Game.current.hasGottenBlackBoxFromWreckage = true;

            btn1.onClick.AddListener(delegate
            {
                Display(132);
            });
        }



        // DIALOG index 133 - Get nanochip, first mission log receipt
        else if (index == 133)
        {
            SetLocalizedMessage();

            // Nanochips are granted once: 3 are added, the flag is set, and the wreckage
            // building's timesCrafted rises by the same 3 when that building exists.
            if (!Game.current.hasObtainedNanochipsFromWreckage)
            {
                int quantity = 3;
                msg = msg + "\n+" + quantity.ToString() + " " + Item.GetNameAndSprite(ItemType.Nanochip);
                Inventory.instance.AddItem(ItemType.Nanochip, quantity, true);
                Game.current.hasObtainedNanochipsFromWreckage = true;

                BuildingScript buildingScript = BuildingManager.instance.GetBuildingByType(BuildingType.Underwater_Wreckage);
                if (buildingScript != null)
                {
                    buildingScript.timesCrafted += quantity;
                }
            }

            btn1.onClick.AddListener(delegate
            {
                Display(134);
            });
        }



        // DIALOG index 134 - Shocking revelation of past - No need to find OLD MAN first
        else if (index == 134)
        {
            // The message names Alf, Roosevelt and the save file name as the player.
            SetLocalizedMessage();
            SmartData data = new SmartData();
            data.alfName = LoadNameStrings.GetAlfName();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            data.playerName = Game.current.savefileName;
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(135);
            });
        }



        // DIALOG index 135 - Where is Roosevelt?
        else if (index == 135)
        {
            SetLocalizedMessage();
            SmartData data = new SmartData();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(136);
            });
        }



        // DIALOG index 136 - Put flare in inventory, only once
        else if (index == 136)
        {
            // The flare is granted only the first time, guarded by its flag.
            if (!Game.current.hasObtainedFlareFromUnderwaterWreckage)
            {
                Inventory.instance.AddItem(ItemType.Flare, 1, true);
                Game.current.hasObtainedFlareFromUnderwaterWreckage = true;
            }
        }




        // DIALOG index 138 - REPEATABLE Second comment about nanochips
        else if (index == 138)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.itemNameAndSprite = Item.GetNameAndSprite(ItemType.Nanochip);
            msg = Smart.Format(msg, data);
        }



        // DIALOG index 139 and 140 - OLD MAN ASKING IF ANYTHING CAN BE DONE WITH MISSION LOGS
        else if (index == 139)
        {
            // Mission log chain: 139 to 140, then 141 or 142, then 143, then 146.
            btn1.onClick.AddListener(delegate
            {
                Display(140);
            });
        }

        // DIALOG index 140 - OLD MAN ASKING IF ANYTHING CAN BE DONE WITH MISSION LOGS
        else if (index == 140)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.alfName = LoadNameStrings.GetAlfName();
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(141);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(142);
            });
        }

        // DIALOG index 141 - OLD MAN ASKING IF ANYTHING CAN BE DONE WITH MISSION LOGS
        // DIALOG index 142 - OLD MAN ASKING IF ANYTHING CAN BE DONE WITH MISSION LOGS
        else if (index == 141 || index == 142)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(143);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(143);
            });
        }

        // DIALOG index 143 - OLD MAN ASKING IF ANYTHING CAN BE DONE WITH MISSION LOGS
        else if (index == 143)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(146);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(146);
            });
        }

        // DIALOG index 144 - Choose between grave and memorial
        else if (index == 144)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.alfName = LoadNameStrings.GetAlfName();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                // Each choice sets the grave or memorial flag that dialog 145 reads.
                Game.current.unlockedGrave = true;
                //Picked Roosevelt
                Display(145);
            });

            btn2.onClick.AddListener(delegate
            {
                Game.current.unlockedMemorial = true;
                //Picked alf
                Display(145);
            });
        }


        // DIALOG index 145 - Unlocks the grave or the memorial
        else if (index == 145)
        {
            SetLocalizedMessage();

            BuildingData unlockedBuildingData = null;

            // The grave is checked before the memorial; with neither flag the first building data
            // entry is used, so the panel still has a name to show.
            if(Game.current.unlockedGrave)
            {
                unlockedBuildingData = BuildingManager.instance.GetBuildingData(BuildingType.Sams_Grave);
            }
            else if(Game.current.unlockedMemorial)
            {
                unlockedBuildingData = BuildingManager.instance.GetBuildingData(BuildingType.Memorial);
            }
            else
            {
                unlockedBuildingData = BuildingManager.instance.buildingDatas[0];
            }


            SmartData data = new SmartData();
            data.buildingName = "<color=blue>" + unlockedBuildingData.displayName + "</color>";
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                // The unlock is shown in the research complete panel with that single building.
                Toolbox.instance.researchManager.researchCompletePanel.Open(new BuildingData[1] { unlockedBuildingData });
            });
        }

        // DIALOG index 146 - Unlock life support machine
        else if (index == 146)
        {
            SetLocalizedMessage();

            BuildingData lifeSupportMachineBuildingData = BuildingManager.instance.GetBuildingData(BuildingType.Life_Support_Machine);

            SmartData2 data = new SmartData2();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            data.lifeSupportMachine = "<color=blue>" + lifeSupportMachineBuildingData.displayName + "</color>";
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.researchManager.researchCompletePanel.Open(new BuildingData[1] { lifeSupportMachineBuildingData });
            });

            // Unlocked on opening; outside the test scene the scientist on the selected boat
            // faints.
            Game.current.unlockedLifeSupportMachine = true;
            if(!isTestScene)
            {
                Toolbox.instance.boatManager.selectedBoat.MakeScientistFaint();
            }
        }

        // DIALOG index 147 - After player has been told they can build life support system but its EMPTY
        else if (index == 147)
        {
            SetLocalizedMessage();

            SetLocalizedButtonTexts();
            SmartData2 data = new SmartData2();
            data.rooseveltName = LoadNameStrings.GetRooseveltName();
            data.lifeSupportMachine = BuildingManager.instance.GetBuildingData(BuildingType.Life_Support_Machine).displayName;
            data.itemSprite = Item.GetSprite(ItemType.Map);
            msg = Smart.Format(msg, data);
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                Display(148);
            });
        }

        // DIALOG index 148 - Life Support Machine has been built
        else if (index == 148)
        {
            SetLocalizedMessage();
            msg = "";

            // The map and the scientist's body are given once, guarded by the rescue flag; the
            // body shows only if a Life Support Machine building exists.
            if (!Game.current.hasRescuedInjuredScientistAndObtainedMap)
            {
                Inventory.instance.AddItem(ItemType.Map, 1, true);
                msg = msg + "\n\n+1 " + Item.GetSprite(ItemType.Map);
                Game.current.hasRescuedInjuredScientistAndObtainedMap = true;

                BuildingScript buildingScript = BuildingManager.instance.GetBuildingByType(BuildingType.Life_Support_Machine);
                if (buildingScript)
                {
                    buildingScript.GetComponent<LifeSupportMachine>().ShowScientistBody();
                }
            }

            btn1.onClick.AddListener(delegate
            {
                // Pressing removes the injured scientist's boat.
                Toolbox.instance.boatManager.DestroySubBoatType(SubBoatType.Injured_Scientist);
            });
        }

        // DIALOG index 149 - Boathouse Once First Available
        else if (index == 149)
        {
            SetLocalizedMessage();

            btn1.onClick.AddListener(delegate
            {
                Display(150);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(151);
            });
        }

        // DIALOG index 150 - Roosevelt has left
        // DIALOG index 151 - Boathouse is available
        else if (index == 150 || index == 151)
        {
            SetLocalizedMessage();
        }

        // DIALOG index 152 - REPEATABLE boathouse
        else if (index == 152)
        {
        }


        // DIALOG index 153 - Zoologist injured - Ask zoologist boss fight
        else if (index == 153)
        {
            btn1.onClick.AddListener(delegate
            {
                // Goes to 155 if the zoologist was rescued, else to 154.
                Display(Game.current.zoologistRescued ? 155 : 154);
            });
        }

        else if(index == 156)
        {
            btn1.onClick.AddListener(delegate
            {
                // Starts the dove's flight with argument true.
                FlyingDove.instance.Fly(true);
            });
        }


        // DIALOG index 160
        else if (index == 160)
        {
            btnOptions = BtnOptions.yesOrNo;
        }


        // DIALOG index 162
        else if (index == 162)
        {
            SetLocalizedMessage();
            SmartData data = new SmartData();
            data.itemNameAndSprite = Item.GetNameAndSprite(ItemType.Bird_Bandage);
            msg = Smart.Format(msg, data);
            btnOptions = BtnOptions.Okay;
        }



        // DIALOG index 163 - Injured Bird - Heal Injured Bird Dialog
        else if (index == 163)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.itemNameAndSprite = Item.GetNameAndSprite(ItemType.Bird_Bandage);
            msg = Smart.Format(msg, data);

            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.storyObjects.HealInjuredBird();
            });
        }


        // DIALOG index 164 - Mooncake Earrings - Dialog choice - Give Earrings yes or no
        else if (index == 164)
        {
            SetLocalizedMessage();

            SmartData2 data = new SmartData2();
            data.quantity = 3;
            data.itemNameAndSprite = Item.GetNameAndSprite(ItemType.Mooncake_Earrings);
            // Progress text such as 2/3 from the count of crafted earrings.
            data.progressRate = Game.current.mooncakeEarringsCrafted + "/" + "3";
            msg = Smart.Format(msg, data);
        }



        // DIALOG index 165 - Crescent unlocked
        else if (index == 165)
        {
            btn1.onClick.AddListener(delegate
            {
                // Replaces the guard with the star sign NPC and starts the moonforge cinematic,
                // then closes.
                MoonBunnyIsland.instance.DestroyMoonBunnyGuardNpcAndShowStarSignNpc();
                MoonBunnyIsland.instance.moonforgeCinematic.StartMoonforgeCinematic();
                close.Invoke();
            });
        }


        // Moon Pit Milestone
        else if (index == 166)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(176);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(176);
            });
        }

        // DIALOG index 167 - ay once during crescent
        // DIALOG index 168 - crescent during dis reward
        else if (index == 167 || index == 168)
        {
            btnOptions = BtnOptions.Okay;

            // Sky lanterns are given once; only that first time does the branch localize and add
            // the reward line. Later visits leave hasRetrievedLocalizedMessage false, so the tail
            // supplies the plain text.
            if(!Game.current.hasGainedFreeSkyLanternsFromMoonBunny)
            {
                Inventory.instance.AddItem(ItemType.Sky_Lantern, 5, true);
                Game.current.hasGainedFreeSkyLanternsFromMoonBunny = true;
                SetLocalizedMessage();
                msg = msg + "\n\n<color=blue>+5 " + Item.GetNameAndSprite(ItemType.Sky_Lantern) + "</color>";
            }
        }

        // DIALOG index 169 - crescent once per chat ask
        else if (index == 169)
        {
            btnOptions = BtnOptions.Okay;
            btn1.onClick.AddListener(delegate
            {
                // Marks the sky lantern UI as seen and opens it before closing.
                Game.current.hasSeenSkyLanternUI = true;
                UIManager.instance.skyLanternUIContainer.Open();
                close.Invoke();
            });
        }

        // DIALOG index 170 - Moon bunny invite dialog
        else if (index == 170)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                Display(171);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(172);
            });
        }

        // DIALOG index 171 - Moon bunny invite dialog - Yes dialog - Spawn in
        else if (index == 171)
        {
            btnOptions = BtnOptions.Okay;

            // Hires on opening; the single Okay button only closes.
            HireMoonBunny();
        }




        // DIALOG index 173 - During Moon party, normal - first time celebrating
        // DIALOG index 174 - During Moon party, pay Moon Dust - 2nd++ time celebrating
        else if (index == 173 || index == 174)
        {
            btnOptions = BtnOptions.yesOrNo;

            SetLocalizedMessage();
            // The first party is free; later parties cost 20 Moondust plus 1 per 10 humans, so 37
            // humans cost 20 + 3 = 23.
            int moondustCost = 0;
            if (index == 174)
            {
                moondustCost = 20;
                if (!isTestScene)
                {
                    // humanCount is an int, so the division already drops the remainder before
                    // FloorToInt.
                    moondustCost += Mathf.FloorToInt(Toolbox.instance.characterManager.humanCount / 10);
                }
            }

            // Only the paid party formats the cost into the message.
            if (moondustCost > 0)
            {
                SmartData data = new SmartData();
                data.quantity = moondustCost;
                data.itemType = ItemType.Moondust;
                msg = Smart.Format(msg, data);
            }

            btn1.onClick.AddListener(delegate
            {
                // A free party, or one whose Moondust passes the check, starts and closes;
                // otherwise a not-enough message opens as free text.
                if (moondustCost == 0 || Inventory.instance.CheckIfEnoughItems(ItemType.Moondust, moondustCost, true, true))
                {
                    MoonBunnyIsland.instance.moonParty.StartParty();
                    close.Invoke();
                }
                else
                {
                    Display(string.Format(LoadMessageStrings.GetKey("Not enough {0}"), Item.GetNameAndSprite(ItemType.Moondust)));
                }
            });
        }

        // DIALOG index 176 - Moonie finish party opening World Map UI
        else if (index == 176)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(177);
            });
        }

        // DIALOG index 177 - Moon team works at sea! Must cook mooncakes
        else if (index == 177)
        {
            SetLocalizedMessage();

            SmartData2 data = new SmartData2();
            // Building names come from LoadBuildingStrings by numeric id.
            data.moonPitBuildingName = LoadBuildingStrings.GetBuildingName(181);
            data.itemNameAndIcon = Item.GetNameAndSprite(ItemType.Mooncake_Earrings);
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(178);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(178);
            });
        }

        // DIALOG index 178 - Moon team works on land! Build stars
        else if (index == 178)
        {
            btnOptions = BtnOptions.Custom;
            SetLocalizedMessage();

            SmartData2 data = new SmartData2();
            data.itemNameAndIcon = Item.GetNameAndSprite(ItemType.Sky_Lantern);
            data.cookhouseBuildingName = LoadBuildingStrings.GetBuildingName(14);
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(179);
            });
        }

        // DIALOG index 179 - Moon team works on open world!
        else if (index == 179)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                Display(167);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(168);
            });
        }



        // DIALOG index 181 - crescent - Before liftoff (for demo)
        else if (index == 181)
        {
            SetLocalizedMessage();
            // A volume at or below 0.2 counts as quiet enough to add the extra line from its own
            // entry key.
            if (SaveLoad.settings.MusicMuted || SaveLoad.settings.MusicVolume <= 0.2f) // Only appears if you've disabled background music
            {
                msg = msg + " " + LoadDialogStrings.GetKey("dialog181_msg_extra");
            }

            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                MoonBunnyIsland.instance.moonforgeCinematic.PlayStarSignCinematic();
                close.Invoke();
            });
        }

        // DIALOG END index 182 - crescent - After liftoff
        else if (index == 182)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Offline the RPC method is called directly; online it is sent to every client
                // with the local actor number.
                if (PhotonNetwork.OfflineMode)
                {
                    Boathouse.instance.SailOutToSeaAndBeginRoguelikeRpc(PhotonNetwork.LocalPlayer.ActorNumber);
                }
                else
                {
                    Boathouse.instance.photonView.RPC("SailOutToSeaAndBeginRoguelikeRpc", RpcTarget.All, PhotonNetwork.LocalPlayer.ActorNumber);
                }
            });
        }


        // DIALOG index 183 - crescent - Flotsam and Jetsam entrance
        else if (index == 183)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Drops Seahorse Shell loot at the clicked NPC, passing 1000 as the last argument.
                Boathouse.instance.lootManager.CreateLoot(ItemType.Seahorse_Shell, lastClickedNpc.transform.position, 1000);
            });
        }

        // DIALOG End index 184 - crescent - Flotsam and Jetsam intro dialog
        else if (index == 184)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(185);
            });
        }

        // DIALOG End index 185 - crescent - Flotsam and Jetsam invite dialog
        else if (index == 185)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(186);
            });
        }

        // DIALOG End index 186 - crescent - Flotsam and Jetsam directions dialog
        else if (index == 186)
        {
            btnOptions = BtnOptions.Okay;
            btn1.onClick.AddListener(delegate
            {
                Display(187);
            });
        }

        // DIALOG End index 187 - crescent - Flotsam and Jetsam - OK!
        else if (index == 187)
        {
            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            // 100 Seahorse Shells are offered; the same count fills the message, the label, the
            // inventory add and the floating text.
            int quantity = 100;

            ItemType itemType = ItemType.Seahorse_Shell;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = itemType;
            msg = Smart.Format(msg, data);
            btnText1.text = Smart.Format(btnText1.text, data);


            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Yes adds the shells, sets hasTakenFreeFlotsam, plays sound 3 and shows floating
                // text; No only closes.
                Inventory.instance.AddItem(itemType, quantity, true);
                Game.current.hasTakenFreeFlotsam = true;
                AudioPlayer.PlaySound(3);
                ObjectPool.createText(string.Format("+{0} {1}", quantity, Item.GetSprite(itemType)));
            });
        }

        // DIALOG END index 188 - crescent - Flotsam and Jetsam - ONLINE
        else if (index == 188)
        {
            btnOptions = BtnOptions.yesOrNo;
        }

        // DIALOG End index 189 - crescent - Flotsam and Jetsam intro dialog - MULTIPLAYER
        else if (index == 189)
        {
            SetLocalizedMessage();
        }

        // DIALOG End index 190 - crescent - Flotsam and Jetsam invite dialog - MULTIPLAYER no
        else if (index == 190)
        {
            SetLocalizedMessage();
        }

        // DIALOG index 191 - Anywhere - Tourist event
        else if (index == 191)
        {
            // The tourist component is searched on the clicked NPC's parents, including inactive
            // ones.
            TouristNPC touristNpc = lastClickedNpc.GetComponentInParent<TouristNPC>(true);

            int quantity = touristNpc.quantity;
            ItemType itemType = touristNpc.itemType;
            // One of five greeting entries, dialog191_msg0 to dialog191_msg4.
            msgEntryKey = "dialog191_msg" + Random.Range(0, 5);

            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = itemType;
            msg = Smart.Format(msg, data);

            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // A free tourist, or one whose fee passes the check, joins as a settler with a
                // generated name, the tourist's model and skin colour, and the tourist object is
                // hidden.
                if (quantity == 0 || Inventory.instance.CheckIfEnoughItems(itemType, quantity, true, true))
                {
                    string randomMaleName = CharacterManager.generateRandomSettlerName(touristNpc.isMale);
                    CharacterManager.instance.spawnNewCharacter(randomMaleName, touristNpc.isMale, touristNpc.rig.activePolyperfectModelIndex, 1, touristNpc.rig.skinColor);

                    // Display message about new person arriving
                    if (!PhotonNetwork.OfflineMode)
                    {
                        // Online the chat names the local player; offline it names the new
                        // settler.
                        Chat.instance.displayMessage(8, Chat.MessageType.Settler_Arrived_or_Hired, "<color=yellow>" + PhotonNetwork.NickName + "</color>");
                    }
                    else
                    {
                        Chat.instance.displayMessage(7, Chat.MessageType.Settler_Arrived_or_Hired, randomMaleName);
                    }

                    close.Invoke();
                    touristNpc.gameObject.SetActive(false);
                }
                else if (index == 5)
                {
                    Display(6);
                }
                else
                {
                    close.Invoke();
                }
            });
        }

        // DIALOG index 192 - Chicken farm - Chicken and parrot
        else if (index == 192)
        {
            SetLocalizedMessage();
            // The message is replaced by the Roost sprite followed by a question mark.
            msg = Item.GetSprite(ItemType.Roost) + "?";
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Roost, 1, true, true))
                {
                    if(PhotonNetwork.OfflineMode)
                    {
                        // Offline the hen is created under the boat entity; online it is created
                        // by prefab name as a Photon room object, which belongs to the room rather
                        // than to one player.
                        Instantiate(Boathouse.instance.henPrefab, Boathouse.instance.visualBoatEntity.position, Quaternion.identity, Boathouse.instance.visualBoatEntity);
                    }
                    else
                    {
                        PhotonNetwork.InstantiateRoomObject(Boathouse.instance.henPrefab.name, Boathouse.instance.visualBoatEntity.position, Quaternion.identity);
                    }

                    // Hides the NPC's parent without closing this panel, then thanks the player in
                    // 193.
                    lastClickedNpc.DeactivateParentWithoutClosingDialog();
                    Display(193);
                }

            });
        }



        // DIALOG index 193 - Chicken Farm - Fed the hen thank you
        else if (index == 193)
        {
            // Closing off interaction
        }

        // DIALOG index 194 - Fountain Water Dialog
        else if (index == 194)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.quantity = 5;
            data.itemType = ItemType.Silver_Bar;
            msg = Smart.Format(msg, data);

            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Five Silver Bars; the fountain is activated for everyone, directly offline or by
                // RPC online, then 195 opens.
                if (Inventory.instance.CheckIfEnoughItems(data.itemType, data.quantity, true, true))
                {
                    //Broadcast (everyone on server)
                    if (PhotonNetwork.OfflineMode)
                    {
                        Boathouse.instance.ActivateFountainWaterRpc();
                    }
                    else
                    {
                        Boathouse.instance.photonView.RPC("ActivateFountainWaterRpc", RpcTarget.All);
                    }
                    Display(195);
                }
            });
        }

        // DIALOG index 195 - Fountain Water Dialog - reward obtained
        else if (index == 195)
        {
            // Chained onto close, so whichever button closes this dialog also drops a Landlubber
            // Hat in front of the fountain, 1.5 units along its forward direction.
            close += delegate
            {
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.Landlubber_Hat, Boathouse.instance.fountain.position, Boathouse.instance.fountain.position + Boathouse.instance.fountain.forward * 1.5f, 1, 0, false);
            };
        }

        // DIALOG index 196 - Stoneheart Dialog - Comment on enough players (Over 3)
        else if (index == 196)
        {
            btnOptions = BtnOptions.Okay;
        }


        // DIALOG index 197 - Stoneheart Dialog - Easy scrap fight dialog
        else if (index == 197)
        {
            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            // Stoneheart rounds: 197 drops 1 arm with a 5% fight chance, 198 drops 2 with 15%, 199
            // drops 4 with 30%, 200 drops 8 with 60%; a missed roll moves to the next round.
            int quantity = 1;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = ItemType.StoneHeart_Arm;
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                // Arms are dropped as loot that moves from the NPC toward the local player.
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.StoneHeart_Arm, lastClickedNpc.transform.position, LocalPlayer.instance.transform.position, quantity, 0f);
                // Random.Range(0, 100) < 5 is true for 5 of its 100 values.
                Display(Random.Range(0, 100) < 5 ? 204 : 198);
            });
        }

        // DIALOG index 198 - Stoneheart Dialog - Easy scrap fight dialog
        else if (index == 198)
        {
            // Stores the round reached on the NPC; rounds 199 to 205 do the same.
            lastClickedNpc.dialogIndex = index;

            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            int quantity = 2;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = ItemType.StoneHeart_Arm;
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.StoneHeart_Arm, lastClickedNpc.transform.position, LocalPlayer.instance.transform.position, quantity, 0f);
                Display(Random.Range(0, 100) < 15 ? 204 : 199);
            });
        }

        // DIALOG index 199 - Stoneheart Dialog - Medium scrap fight dialog
        else if (index == 199)
        {
            lastClickedNpc.dialogIndex = index;

            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            int quantity = 4;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = ItemType.StoneHeart_Arm;
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.StoneHeart_Arm, lastClickedNpc.transform.position, LocalPlayer.instance.transform.position, quantity, 0f);
                Display(Random.Range(0, 100) < 30 ? 204 : 200);
            });
        }

        // DIALOG index 200 - Stoneheart Dialog - Hard scrap fight dialog
        else if (index == 200)
        {
            lastClickedNpc.dialogIndex = index;

            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            int quantity = 8;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = ItemType.StoneHeart_Arm;
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.StoneHeart_Arm, lastClickedNpc.transform.position, LocalPlayer.instance.transform.position, quantity, 0f);
                Display(Random.Range(0, 100) < 60 ? 204 : 201);
            });
        }

        // DIALOG index 201 - Stoneheart Dialog - Spend some arms etc to get more powerful?
        else if (index == 201)
        {
            lastClickedNpc.dialogIndex = index;

            SetLocalizedButtonTexts();

            int quantity = 12;

            SmartData data = new SmartData();
            data.quantity = quantity;
            data.itemType = ItemType.StoneHeart_Arm;
            btnText1.text = Smart.Format(btnText1.text, data);

            btn1.onClick.AddListener(delegate
            {
                // Round 201 drops nothing itself: 60% fight, otherwise the choice in 203.
                Display(Random.Range(0, 100) < 60 ? 204 : 203);
            });
        }

        // DIALOG index 202 - Stoneheart Dialog - Thanks for eating all my arms! Take this artifact!
        else if (index == 202)
        {
            // Closing off interaction
            lastClickedNpc.DeactivateParentWithoutClosingDialog();
        }

        // DIALOG index 203 - Stoneheart Dialog - Player chooses artifact or scrap
        else if (index == 203)
        {
            lastClickedNpc.dialogIndex = index;

            SetLocalizedButtonTexts();

            // The artifact option runs TakeArtifact; the scrap option drops 12 arms and fights 80%
            // of the time, else goes to 207.
            int quantityArtifact = 1;

            SmartData dataArtifact = new SmartData();
            dataArtifact.quantity = quantityArtifact;
            dataArtifact.itemType = ItemType.Artifact;
            btnText1.text = Smart.Format(btnText1.text, dataArtifact);


            int quantityScrap = 12;

            SmartData dataScrap = new SmartData();
            dataScrap.quantity = quantityScrap;
            dataScrap.itemType = ItemType.StoneHeart_Arm;
            // The second button is formatted with the scrap data.
            btnText2.text = Smart.Format(btnText2.text, dataScrap);

            btn1.onClick.AddListener(delegate
            {
                TakeArtifact(quantityArtifact);
            });

            btn2.onClick.AddListener(delegate
            {
                Boathouse.instance.lootManager.CreateLootAtThisExactPosition(ItemType.StoneHeart_Arm, lastClickedNpc.transform.position, LocalPlayer.instance.transform.position, quantityScrap, 0f);
                Display(Random.Range(0, 100) < 80 ? 204 : 207);
            });
        }

        // DIALOG index 204 - Stoneheart Dialog - Start fight
        else if (index == 204)
        {
            // Hides the NPC and chains combat onto close, so the fight starts when the panel
            // closes.
            lastClickedNpc.DeactivateParentWithoutClosingDialog();
            close += delegate
            {
                Boathouse.instance.rogueBoat.TriggerCombatNow(2);
            };
        }

        // DIALOG index 205 - Stoneheart Dialog - Start fight and give artifact
        else if (index == 205)
        {
            lastClickedNpc.dialogIndex = index;
            lastClickedNpc.DeactivateParentWithoutClosingDialog();
            close += delegate
            {
                Boathouse.instance.rogueBoat.TriggerCombatNow(2);
            };
            // The second button hands over one Artifact. The close chain with the combat trigger
            // runs before this listener, since ResetAndOpenNewDialog registered it first; then 206
            // opens.
            btn2.onClick.AddListener(delegate
            {
                Inventory.instance.RemoveItem(ItemType.Artifact, 1, true);
                Display(206);
            });
        }

        // DIALOG index 206 - Stoneheart Dialog - Start fight
        else if (index == 206)
        {
            lastClickedNpc.DeactivateParentWithoutClosingDialog();
            if (!isTestScene)
            {
                // Halves both the enemies still to spawn and the wave total, outside the test
                // scene.
                TD.instance.enemyManager.enemiesToSpawn /= 2;
                TD.instance.enemyManager.totalEnemiesThisWave /= 2;
            }
        }

        // DIALOG index 207 - Stoneheart Dialog - Thank you for that scrap! Take this artifact for your time!
        else if (index == 207)
        {
            SetLocalizedButtonTexts();

            // Closing off interaction
            lastClickedNpc.DeactivateParentWithoutClosingDialog();
            int quantityArtifact = 1;

            SmartData dataArtifact = new SmartData();
            dataArtifact.quantity = quantityArtifact;
            dataArtifact.itemType = ItemType.Artifact;
            btnText1.text = Smart.Format(btnText1.text, dataArtifact);

            btn1.onClick.AddListener(delegate
            {
                // Same reward path as the artifact option in 203.
                TakeArtifact(quantityArtifact);
            });
        }

        // DIALOG index 208 - Stoneheart Dialog - LOOT. Only when alone
        else if (index == 208)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Ends the encounter, passing true.
                Boathouse.instance.rogueBoat.EndEncounter(true);
            });
        }

        // DIALOG index 209 - Cyremex Dialog - On river tile for Egg
        else if (index == 209)
        {
            // Opens the Boathouse cost popup with no cost list.
            btn1.onClick.AddListener(delegate { CostPopup.instance.OpenPopup(CostPopupType.Boathouse, null); });
        }

        // DIALOG index 210 - Cyremex Dialog - On river tile for everything else
        else if (index == 210)
        {
            btn1.onClick.AddListener(delegate { CostPopup.instance.OpenPopup(CostPopupType.Boathouse, null); });
        }

        // DIALOG index 211 - Lion - Play rock paper scissors - Nothing - Challenge won't start up
        // DIALOG index 212 - Lion - Already started rock paper scissors
        else if (index == 211 || index == 212)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                FadeBlackscreen.instance.LoadSceneAsync("BoathouseScene");
                close.Invoke();
            });
        }

        // DIALOG index 213 - Get Seagulls - After Boathouse and Cyremex
        else if (index == 213)
        {
            SetLocalizedMessage();
            // Formats the seagull count from TraitBonuses into {0}.
            msg = string.Format(msg, TraitBonuses.SeagullCountFromSeagullRaft);

            btn1.onClick.AddListener(delegate
            {
                Display(215);
            });

            btn2.onClick.AddListener(delegate
            {
                // Taking the seagulls spawns one, shows 214 and sends the raft away.
                MultiplayerEvents.instance.spawnNewSeagull();
                Display(214);
                DismissAndLeaveBoat();
            });
        }

        // DIALOG index 215 - Get Seagulls - After Boathouse and Cyremex - EXTRA money
        else if (index == 215)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(216);
            });

            btn2.onClick.AddListener(delegate
            {
                // The same count as the seagull offer, given as meat with floating text and a
                // fly-to-inventory effect.
                int quantity = TraitBonuses.SeagullCountFromSeagullRaft;

                Inventory.instance.AddItem(ItemType.Seagull_Meat, quantity, true);
                ObjectPool.createText("+" + quantity.ToString() + " " + Item.GetNameAndSprite(ItemType.Seagull_Meat));
                UIManager.instance.CreateFlyToInventoryObject(ItemType.Seagull_Meat, true);
                DismissAndLeaveBoat();
            });
        }

        // DIALOG index 216 - Get Seagulls - After Boathouse and Cyremex - EXTRA happiness
        else if (index == 216)
        {
            SetLocalizedMessage();
            int quantity = TraitBonuses.SeagullCountFromSeagullRaft;
            // The cast applies to HungerRestored before the multiply, so 7.5 hunger per egg with 3
            // seagulls gives 7 × 3 = 21.
            int hungerGain = (int)Inventory.instance.getItemData(ItemType.Egg).HungerRestored * quantity;
            msg = msg + string.Format("\n<color=blue>+{0} {1}</color>", hungerGain, LoadMessageStrings.GetKey("Hunger"));

            if (!isTestScene)
            {
                Toolbox.instance.player.character.hunger += hungerGain;
            }

            DismissAndLeaveBoat();
        }

        // DIALOG index 217 - Bean Dealer boss settler
        else if (index == 217)
        {
            btnOptions = BtnOptions.Okay;
        }

        // DIALOG index 218 - Old Man give settler buff (random buff)
        else if (index == 218)
        {
            Character instanceChar = CharacterManager.instance.selectedCharacter;

            // Fair coin between Productive and Motivated; 180 is added to the matching buff
            // duration.
            bool randomChoice = UnityEngine.Random.Range(0, 2) == 0;

            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.characterName = instanceChar.displayName;
            data.buffName = LoadSkillStrings.GetKey(randomChoice ? "Productive" : "Motivated");
            msg = Smart.Format(msg, data);

            // Assign
            btnOptions = BtnOptions.Okay;
            if (randomChoice)
            {
                instanceChar.productiveBuffDuration += 180f;
            }
            else
            {
                instanceChar.motivatedBuffDuration += 180f;
            }
        }



        // DIALOG index 219 - Deep Sea Intro - Okay or no
        else if (index == 219)
        {
            // Deep sea chain: 219 to 220, then 221 or 222, then 223, then the trade panel in 224.
            btn1.onClick.AddListener(delegate
            {
                Display(220);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(220);
            });
        }

        // DIALOG index 220 - Deep Sea How - Harpoon or rod
        else if (index == 220)
        {
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                Display(221);
            });
            btn2.onClick.AddListener(delegate
            {
                Display(222);
            });
        }

        // DIALOG index 221 - Deep Sea Rod - Descriptor
        // DIALOG index 222 - Abyss Rod - You will need a rod to channel this energy
        else if (index == 221 || index == 222)
        {
            btn1.onClick.AddListener(delegate
            {
                Display(223);
            });
        }

        // DIALOG index 223 - Deep Sea Rod AND PURIFICATION - Thanks for the help!
        else if (index == 223)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.itemType = ItemType.Acalymnos_Harpoon;
            data.itemType2 = ItemType.Rod_Of_Primogenesis; // Rod
            msg = Smart.Format(msg, data);
            btn1.onClick.AddListener(delegate
            {
                Display(224);
            });
        }

        // DIALOG index 224 - Both - Open Trade Panel
        else if (index == 224)
        {
            btn1.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanel(lastClickedTrader);
            });
        }



        // DIALOG index 225 - Deep Sea How - Payment - Can yield 227
        else if (index == 225)
        {
            btn1.onClick.AddListener(delegate
            {
                // Both items are checked together with false as second argument; success gives
                // 227, otherwise 226.
                CostData[] costs = new CostData[2];
                costs[0] = new CostData(ItemType.Acalymnos_Harpoon, 1, 100);
                costs[1] = new CostData(ItemType.Rod_Of_Primogenesis, 1, 100);
                if (Inventory.instance.CheckIfEnoughItems(costs, false))
                {
                    Display(227);
                }
                else
                {
                    Display(226);
                }
            });
            btn2.onClick.AddListener(delegate
            {
                Toolbox.instance.tradePanel.OpenPanel(lastClickedTrader);
            });
        }

        // DIALOG index 226 - Deep Sea How - Missing item dialog after clicking okay on Dialog 225
        else if (index == 226)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            data.itemType = ItemType.Acalymnos_Harpoon;
            data.itemType2 = ItemType.Rod_Of_Primogenesis;
            msg = Smart.Format(msg, data);
        }

        // DIALOG index 227 - Deep Sea Harpoon - Repeated attempt
        // DIALOG index 228 - Deep Sea Rod - Repeated attempt
        else if (index == 227 || index == 228)
        {
            btn1.onClick.AddListener(delegate
            {
                // index is read when the button is pressed and still holds 227 or 228 then, so
                // this opens 228 or 229.
                Display(index + 1);
            });
        }

        // DIALOG index 229 - Both items obtained dialog
        else if (index == 229)
        {
            SetLocalizedMessage();
            msg = msg + "\n+1 " + Item.GetNameAndSprite(ItemType.Cart_Part);
            // A rocket part is added through Toolbox with argument 2.
            Toolbox.AddRocketPartToInventory(2);
        }

        // DIALOG index 230 - Rocket Building decision - Yes build or no cancel
        else if (index == 230)
        {
            btn1.onClick.AddListener(delegate
            {
                // Saves the rocket crew and loads the rocket cinematic.
                SaveGameAndGoToRocketCinematicScene();
            });
        }

        // DIALOG index 231 - Rocket building first time
        else if (index == 231)
        {
            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            // use localization entries for localized options
            SmartData data = new SmartData();
            data.itemType = ItemType.Rocket_Stick;
            data.itemType2 = ItemType.Tumbleweed;
            SmartData data2 = new SmartData();
            data2.itemType = ItemType.Tanker_Ticket;
            msg = Smart.Format(msg, data);
            btnText2.text = Smart.Format(btnText2.text, data2);
            btnText3.text = Smart.Format(btnText3.text, data);

            // Approaching makes the bird panic in 232 and sends the raft away.
            btn1.onClick.AddListener(delegate
            {
                Display(232);
                DismissAndLeaveBoat();
            });

            btn2.onClick.AddListener(delegate
            {
                // A Tanker Ticket gives the biscuit in 235; without one the press just closes.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Tanker_Ticket, 1, true, true))
                {
                    Display(235);
                }
                else
                {
                    close.Invoke();
                }
            }); 

            btn3.onClick.AddListener(delegate
            {
                // Holding either tool only opens the tool choice; the tool itself is checked in
                // 233.
                if (Inventory.instance.getItemCount(ItemType.Rocket_Stick) > 0 || Inventory.instance.getItemCount(ItemType.Tumbleweed) > 0)
                {
                    Display(233);
                }
                else
                {
                    Display(237); // Neither exist
                }
            });
        }

        // DIALOG index 232 - Bird panics and floats away
        else if (index == 232)
        {
            msg = "You get closer but the bird panicks. It rocks the raft and it floats away.";
            btnText1.text = ":(";
        }

        // DIALOG index 233 - Checks a player has item to use
        else if (index == 233)
        {
            SetLocalizedMessage();
            SetLocalizedButtonTexts();

            // use localization entries for localized options
            SmartData data = new SmartData();
            data.itemType = ItemType.Rocket_Stick;
            data.itemType2 = ItemType.Tumbleweed;
            msg = Smart.Format(msg, data);
            btnText1.text = Smart.Format(btnText1.text, data);
            btnText2.text = Smart.Format(btnText2.text, data);


            btn1.onClick.AddListener(delegate
            {
                // Crowbar: 10% success, to the pet in 238 if the bird had a biscuit, else release
                // in 234; 90% it breaks in 236. The raft leaves after Display, so 238 reads the
                // selected boat before it goes.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Rocket_Stick, 1, true, true))
                {
                    if(UnityEngine.Random.Range(0,100) < 10)
                    {
                        Display(Toolbox.instance.boatManager.selectedBoat.isBirdFedBiscuit ? 238 : 234);
                    }
                    else
                    {
                        Display(236);
                    }

                    DismissAndLeaveBoat();
                }
                else
                {
                    Display(237);
                }
            });

            btn2.onClick.AddListener(delegate
            {
                // The tumbleweed always succeeds, with the same biscuit split.
                if (Inventory.instance.CheckIfEnoughItems(ItemType.Tumbleweed, 1, true, true))
                {
                    Display(Toolbox.instance.boatManager.selectedBoat.isBirdFedBiscuit ? 238 : 234);
                    DismissAndLeaveBoat();
                }
                else
                {
                    Display(237);
                }
            });
        }

        // DIALOG index 234 - Bird is freed and flies away
        else if (index == 234)
        {
            msg = "You use the crowbar to unlock the cage. It breaks but you manage to free the bird! The bird is so hungry and scared, it immediately flies away. You watch as the bird flies out into the open sea. You hope it stays safe.";
        }

        // DIALOG index 235 - Give Biscuit
        else if (index == 235)
        {
            // Sets isBirdFedBiscuit on the boat, which 233 reads to choose pet or release.
            Toolbox.instance.boatManager.selectedBoat.isBirdFedBiscuit = true;
            msg = "You give the bird a biscuit. It is clearly hungry as eats straight out of your hand. It appears to calm down as it looks at you eagerly. It seems to trust you.";

            btn1.onClick.AddListener(delegate
            {
                Display(233);
            });
        }

        // DIALOG index 236 - Fail to unlock bird
        else if (index == 236)
        {
            msg = "The crowbar was so brittle it broke and caused the bird to panic. It rocks the raft and it floats away";
        }

        // DIALOG index 237 - Missing items
        else if (index == 237)
        {
            SetLocalizedMessage();

            // use localization entries for localized options
            SmartData data = new SmartData();
            data.itemType = ItemType.Rocket_Stick;
            data.itemType2 = ItemType.Tumbleweed;
            msg = Smart.Format(msg, data);
        }

        // DIALOG index 238 - Calm bird becomes a pet
        else if (index == 238)
        {
            msg = "You safely unlock the cage and free the bird! The crowbar broke but you now have a bird chirping happily and following you around. Seems you have a new pet.";

            // The pet type follows the boat's sub type; any other sub type adds no pet.
            if(Toolbox.instance.boatManager.selectedBoat.subBoatType == SubBoatType.Parrot)
            {
                Toolbox.instance.player.birdPetManager.AddNewPet(PetType.Parrot);
            }
            else if (Toolbox.instance.boatManager.selectedBoat.subBoatType == SubBoatType.GoldenSeagull)
            {
                Toolbox.instance.player.birdPetManager.AddNewPet(PetType.Golden_Seagull);
            }
            else if (Toolbox.instance.boatManager.selectedBoat.subBoatType == SubBoatType.Kewi)
            {
                Toolbox.instance.player.birdPetManager.AddNewPet(PetType.Kewi);
            }
        }


        // DIALOG index 239 - Hydronaut 1
        else if (index == 239)
        {
            msg = "Hello! I'm <b>Hydronaut</b>. Sure, I'm not a man, but I am waterproof! Sadly I was the only survivor of this place after our spaceship crashed here.";

            // Hydronaut: the first answer leads to 259, the second to 256; 256 to 259 all come
            // back to 240.
            btn1.onClick.AddListener(delegate
            {
                Display(259);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(256);
            });
        }

        // DIALOG index 240 - Hydronaut 2
        else if (index == 240)
        {
            msg = "Your ship emitted an E.M.P that fried all our systems when it crashed, including wiping out my memory chips.";

            btn1.onClick.AddListener(delegate
            {
                // index is read at press time, so 240 opens 241, 241 opens 242 and 242 opens 243.
                Display(index + 1); 
            });
        }

        // DIALOG index 241 - Hydronaut 3 For mission starter
        else if (index == 241)
        {
            msg = "If you don't mind, could you help gather materials to restore my memory chips? Each chip you restore will unlock a new mission log containing details of what happened here.";

            btn1.onClick.AddListener(delegate
            {
                Display(index + 1);
            });
        }

        // DIALOG index 242 - Hydronaut 4 ask to build radar
        else if (index == 242)
        {
            // Resets the quest counter as the request chain starts.
            Game.current.aquamanQuestsCompleted = 0;

            SetLocalizedMessage();
            SmartData data = new SmartData();
            data.buildingName = "<color=blue>" + LoadBuildingStrings.GetBuildingName(207) + "</color>"; // 207 = Radar
            msg = Smart.Format(msg, data);

            btn1.onClick.AddListener(delegate
            {
                Display(index + 1);
            });
        }

        // DIALOG index 243 - Ask a bird
        else if (index == 243)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Bird_Lure;
            smartData.quantity = 1;

            // The request text is built from this English template, replacing what
            // SetLocalizedMessage put in msg; {quantity} and {itemNameAndIcon} are read from the
            // SmartData. The requests below repeat this with their own item and count.
            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);                       

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                // Paying leads to 249, which grants a mission log; a failed check only closes.
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 244 - Ask a squid
        else if (index == 244)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Siren_Bait;
            smartData.quantity = 15;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 245 - Ask a pufferfish
        else if (index == 245)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Catacomb_Bait;
            smartData.quantity = 5;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                } 
            });
        }

        // DIALOG index 246 - Ask for seven spices
        else if (index == 246)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Seven_Sices;
            smartData.quantity = 3;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 247 - Ask for octo seafood
        else if (index == 247)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Octo_Seafood;
            smartData.quantity = 3;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 265 - Ask a seadragon
        else if (index == 265)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Sea_Dragon_Nectar;
            smartData.quantity = 1;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 266 - Ask a jellyfish
        else if (index == 266)
        {
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Bird_Lure;
            smartData.quantity = 10;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(249);
                }
            });
        }

        // DIALOG index 248 - Ask librarian
        else if (index == 248)
        {
            // The librarian asks for one Blackbox and leads to 250 instead of 249.
            SetLocalizedMessage();

            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Blackbox;
            smartData.quantity = 1;

            msg = Smart.Format("Could you get me {quantity} {itemNameAndIcon} to restore a mission log?", smartData);

            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(250); // Show that you have restored all logs, but there is an extra request if possible
                }
            });
        }

        // DIALOG index 249 - Hydronaut 5 After returning final resource, top up memory chips / mission logs!
        else if (index == 249)
        {
            SetLocalizedMessage();
            // Each completion gives one Mission Log, raises both counters by 1 and refreshes the
            // Astro Island databases.
            Inventory.instance.AddItem(ItemType.Mission_Log, 1, true);
            Game.current.aquamanQuestsCompleted += 1;
            Game.current.missionLogsUnlocked += 1;

            SmartData data = new SmartData();
            data.buildingName = "<color=blue>" + LoadBuildingStrings.GetBuildingName(207) + "</color>"; // 207 = Radar
            data.tabName = LoadGeneralStrings.GetKey("Astronomy");
            msg = Smart.Format(msg, data);

            Singleton<AstroIsland>.instance.UpdateDatabases(); // Updates databases to unlock radar research and text
        }

        // DIALOG index 250 - All mission logs restored
        else if (index == 250)
        {
            msg = "You've restored all the mission logs, amazing!";

            // The counters rise once more for the final log, with no item added.
            Game.current.aquamanQuestsCompleted += 1;
            Game.current.missionLogsUnlocked += 1;

            btn1.onClick.AddListener(delegate
            {
                Display(index + 1);
            });
        }

        // DIALOG index 251 - If possible, please restore my legs
        else if (index == 251)
        {
            msg = "If it's possible, I kinda have one final request...but I don't have any reward for you so I guess there's no reason for you to help me.";

            btn1.onClick.AddListener(delegate
            {
                Display(index + 1);
            });
        }

        // DIALOG index 252 - If possible, please restore my legs - Find wizard
        else if (index == 252)
        {
            msg = "My joints have all rusted. I may have legs but I've been unable to move for a long time. I hear there are wizards that can fix me up.";

            btn1.onClick.AddListener(delegate
            {
                Display(index + 1);
            });
        }

        // DIALOG index 253 - Rust remover is from wizard plain
        else if (index == 253)
        {
            SetLocalizedMessage();


            // Twenty Flax by default; with Wizard Island the request becomes one Flax Resin.
            SmartData smartData = new SmartData();
            smartData.itemType = ItemType.Flax;
            smartData.quantity = 20;
            if (Main.instance.gameData.hasWizardIsland)
            {
                smartData = new SmartData();
                smartData.itemType = ItemType.Flax_Resin;
                smartData.quantity = 1;
            }
            msg = Smart.Format("If you can, I'd appreciate if you could gather {quantity} {itemNameAndIcon} from them. I don't know if it'll work but it's worth a shot.", smartData);

            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                if (Inventory.instance.CheckIfEnoughItems(smartData.itemType, smartData.quantity, true, true))
                {
                    Display(254); // IT WORKED!!!
                }
            });
        }

        // DIALOG index 254 - Hydronaut can walk and joins
        else if (index == 254)
        {
            msg = "IT WORKED!!! I can't believe it! I can walk! I will forever be your humble servant here on this island!";

            btn1.onClick.AddListener(delegate
            {
                // Sets hasAquaman, spawns the Hydronaut settler turned like the island model, then
                // hides that model.
                Game.current.hasAquaman = true;
                CharacterManager.instance.spawnNewCharacter(LoadTraitStrings.GetTraitName(TraitType.Aquaman), true, (int)TraitType.Aquaman, 1, 0, 0, 3);
                CharacterManager.instance.lastCharacter.transform.rotation = Singleton<AstroIsland>.instance.aquaman.transform.rotation;
                Singleton<AstroIsland>.instance.aquaman.SetActive(false); // hide the injured aquaman once the settler spawns
            });
        }

        // DIALOG index 256 - Outside choice - Do you think youre alive?
        else if (index == 256)
        {
            msg = "Well, are you a robot?";
            btnOptions = BtnOptions.yesOrNo;

            btn1.onClick.AddListener(delegate
            {
                Display(257);
            });

            btn2.onClick.AddListener(delegate
            {
                Display(258);
            });
        }

        // DIALOG index 257 - Gave the alive response
        else if (index == 257)
        {
            msg = "For a robot, you sure have a good sense of humour. I am a robot and am...or was our spaceship's navigator. My creator made me waterproof as the planet we were going to was mostly water. Good to meet you fellow <i>robot</i>, anyway...";

            btn1.onClick.AddListener(delegate
            {
                Display(240);
            });
        }

        // DIALOG index 258 - Gave the robot response dialog
        else if (index == 258)
        {
            msg = "I am indeed what you humans call, a robot. I was programmed to be our spaceship's navigator. My creator made me waterproof as the planet we were going to was mostly water.";

            btn1.onClick.AddListener(delegate
            {
                Display(240);
            });
        }

        // DIALOG index 259 - Gave the live response
        else if (index == 259)
        {
            msg = "Indeed, my creator gave me a pretty cool name. He built me to be a spaceship navigator and wanted me to be waterproof as the planet we were going to was mostly water.";

            btn1.onClick.AddListener(delegate
            {
                Display(240);
            });
        }

        // DIALOG index 260 - Hamburger
        else if (index == 260)
        {
            // Log reactions 260 to 263 return to 249 when pressed, which grants another log and
            // raises the counters again.
            msg = "That explains why we are able to grow hamburger farms. So we were preparing for space travel?";

            btn1.onClick.AddListener(delegate
            {
                Display(249);
            });
        }

        // DIALOG index 261 - NPC ID badge
        else if (index == 261)
        {
            msg = "So all these settlers were our crew mates on the spaceship! I see them on our ship manifest now.";

            btn1.onClick.AddListener(delegate
            {
                Display(249);
            });
        }

        // DIALOG index 262 - Growth potion
        else if (index == 262)
        {
            msg = "Now we know how the giant birds and mice exist. It was the growth serum to boost food production for space travel.";

            btn1.onClick.AddListener(delegate
            {
                Display(249);
            });
        }

        // DIALOG index 263 - Roosevelt who?
        else if (index == 263)
        {
            msg = "Oh my god, so Dr. Roosevelt is my creator...and the planet we are on is the water planet Kepler-452b. What on earth happened to Earth that we had to be sent all the way to another solar system?!";

            btn1.onClick.AddListener(delegate
            {
                Display(249);
            });
        }

        // DIALOG index 264 - Asks if dude wants to go home
        else if (index == 264)
        {



        }

        // DIALOG index 267 - Selected character
        else if (index == 267)
        {
            SetLocalizedMessage();

            SmartData data = new SmartData();
            // Formats the selected character's name into the message.
            data.characterName = CharacterManager.instance.selectedCharacter.displayName;
            msg = Smart.Format(msg, data);
        }

        // DIALOG index 300 - Return to boathouse
        else if (index == 300)
        {
            msg = "Ride to Safehaven?";
            btnOptions = BtnOptions.yesOrNo;
            btn1.onClick.AddListener(delegate
            {
                // Saves and loads BoathouseScene.
                Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene("BoathouseScene");
            });
        }



        // LOCALIZE msg and btnText text entries
        if (useLocalization)
        {
            // Generic lookup for branches that did not localize their message themselves; an empty
            // result keeps the English text.
            if (msgEntryKey != "" && !hasRetrievedLocalizedMessage)
            {
                string localizedString = LoadDialogStrings.instance.GetLocalizedString(msgEntryKey);
                if (localizedString != "")
                {
                    msg = localizedString;
                }

                // Add any unique overwrites down here
                if (index == 51)
                {
                    // Dialog 51's entries take the chicken sprite as {0} and the egg sprite as
                    // {1}.
                    msg = string.Format(msg, Item.GetSprite(ItemType.Chicken), Item.GetSprite(ItemType.Egg));
                }
            }



            // Custom labels come from the per-dialog keys, Okay and yesOrNo from the general
            // strings; Localized keeps whatever the branch set.
            if (btnOptions == BtnOptions.Custom)
            {
                SetLocalizedButtonTexts();
            }

            else if (btnOptions == BtnOptions.Okay)
            {
                btnText1.text = LoadGeneralStrings.GetKey("Okay");
            }

            else if (btnOptions == BtnOptions.yesOrNo)
            {
                btnText1.text = LoadGeneralStrings.GetKey("Yes");
                btnText2.text = LoadGeneralStrings.GetKey("No");
            }
        }

        // The voice clip is picked by the dialog number.
        dialogVoices.PlayAudioClip(index);
        AnimateMessageAndActivateButtons();
        StartCoroutine(UpdateLayoutCR());
    }

    /// <summary>
    /// Grants the artifact with floating text and a fly-to-inventory effect, then opens 205 for 95
    /// of 100 rolls, otherwise 202.
    /// </summary>
    private void TakeArtifact(int quantityArtifact)
    {
        Inventory.instance.AddItem(ItemType.Artifact, quantityArtifact, true);
        ObjectPool.createText(string.Format("+{0} {1}", quantityArtifact, Item.GetSprite(ItemType.Artifact)));
        Boathouse.instance.uiManager.CreateFlyToBoathouseInventoryObject(ItemType.Artifact, LocalPlayer.instance.transform.position);
        Display(Random.Range(0, 100) < 95 ? 205 : 202);
    }




    /// <summary>
    /// Shared by the kick gift dialogs. It labels the first button with the dialog97_btnText1
    /// template filled with count, item name and sprite, labels the second Cancel, and sets
    /// Localized so the tail keeps them. On confirm with enough items the follow-up dialog opens,
    /// the settler is removed and every human loses 2 to 9 happiness; without enough, 92 or 93
    /// opens.
    /// </summary>
    private void AssignDelegatesToKickSettlerIfEnoughItems(ItemType itemToGive, int itemCount)
    {
        btnOptions = BtnOptions.Localized;
        btnText1.text = string.Format(LoadDialogStrings.GetKey("dialog97_btnText1"), itemCount.ToString() + " " + Item.GetNameAndSprite(itemToGive));
        btnText2.text = LoadGeneralStrings.GetKey("Cancel");
        btn1.onClick.AddListener(delegate
        {
            if (Inventory.instance.CheckIfEnoughItems(itemToGive, itemCount, true, true))
            {
                // Beer leads to 109; every other gift to 110, 111 or 112, since Random.Range
                // excludes 113.
                if (itemToGive == ItemType.Beer)
                {
                    Display(109);
                }
                else
                {
                    Display(Random.Range(110, 113));
                }
                // Display runs before KickSelectedSettler, so 109 formats the name before the
                // settler is removed.
                KickSelectedSettler();
                Debug.Log("-Happiness.");
                foreach (Character character in CharacterManager.instance.characters)
                {
                    if (character.isHuman)
                    {
                        // Random.Range(2, 10) subtracts 2 to 9, rolled separately for each human.
                        character.happiness -= Random.Range(2, 10); // minus happiness from everyone
                    }

                }
            }
            else
            {
                // Even chance of either not-enough message.
                Display(Random.Range(0, 2) == 0 ? 92 : 93);
            }
        });
    }
    /// <summary>
    /// Records the settler as dead with its name, Scrap, sex and age, then removes it; nothing
    /// happens in the test scene or when no settler is set, and characterBeingKicked itself is not
    /// cleared.
    /// </summary>
    private void KickSelectedSettler()
    {
        Debug.Log("KickSelectedSettler");
        if (characterBeingKicked != null && !isTestScene)
        {
            Game.current.deadSettlers.Add(new DeadSettlerData(characterBeingKicked.displayName, ItemType.Scrap, characterBeingKicked.isMale, characterBeingKicked.age));
            CharacterManager.instance.RemoveCharacter(characterBeingKicked);
        }
    }



    /// <summary>
    /// WaitForEndOfFrame defers the rebuild until the frame's text and button changes are in place,
    /// then the panel's layout is recalculated.
    /// </summary>
    [Button]
    IEnumerator UpdateLayoutCR()
    {
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }



    /// <summary>
    /// Sends away the boat being talked to. The alsoCloseDialog flag on boatBeingTalkedToInDialog's
    /// trigger object is cleared first, then leaveBoat is sent with an empty deploy list and the
    /// selected boat's index. In the test scene it only logs.
    /// </summary>
    private void DismissAndLeaveBoat()
    {
        if (isTestScene)
        {
            Debug.Log("DismissAndLeaveBoat");
            return;
        }
        Toolbox.instance.boatManager.boatBeingTalkedToInDialog.onTriggerEnterActivateObject.alsoCloseDialog = false;
        MultiplayerEvents.instance.leaveBoat(new int[0], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
    }



    /// <summary>
    /// Starts the typing animation for msg and shows each button only when its label is not empty.
    /// </summary>
    private void AnimateMessageAndActivateButtons()
    {
        text.GetComponent<AnimatedTextTMP>().animateText(msg);

        btn1.gameObject.SetActive(!string.IsNullOrEmpty(btnText1.text));
        btn2.gameObject.SetActive(!string.IsNullOrEmpty(btnText2.text));
        btn3.gameObject.SetActive(!string.IsNullOrEmpty(btnText3.text));
    }



    //If you need to update the text after you've already opened it, this can be used to update the text.
    public void SetTextMessage(string msg)
    {
        // The parameter hides the msg property, so only the displayed text changes; msg and the
        // buttons stay as they were.
        text.GetComponent<AnimatedTextTMP>().animateText(msg);
    }




    /// <summary>
    /// Signature of the close action; some dialogs chain extra handlers onto it with +=.
    /// </summary>
    public delegate void OnClosePopup();


    /// <summary>
    /// Dialogs named by number (the index passed to Display).
    /// </summary>
    public enum DialogType { Kewi_StitchNest = 301 }

    public enum TextType
    {
        Msg,
        BtnText1,
        BtnText2,
        BtnText3,
    }



    /// <summary>
    /// Default close action: hiding the panel also triggers OnDisable.
    /// </summary>
    void ClosePrivately()
    {
        gameObject.SetActive(false);
    }



    private void onClosePopup()
    {

    }

    /// <summary>
    /// Clears the running flag that the feeding handlers set 0.8 seconds earlier.
    /// </summary>
    void StopPenguinRunning()
    {
        GameObject.Find("Penguin*").GetComponent<Animator>().SetBool("isRunning", false);
    }

    /// <summary>
    /// Raw fish that passes the check starts the running animation and dialog 10's roll; otherwise
    /// dialog 9.
    /// </summary>
    private void TryToFeedPenguinFish()
    {
        if (Inventory.instance.CheckIfEnoughItems(ItemType.Raw_Fish, 1, true, true))
        {
            GameObject.Find("Penguin*").GetComponent<Animator>().SetBool("isRunning", true);
            Invoke(nameof(StopPenguinRunning), 0.8f);
            Display(10);
        }
        else
        {
            Display(9);
        }
    }

    /// <summary>
    /// Marks the zoologist acquired, spawns Zooey as a female settler with the given trait numbers,
    /// and posts chat message 3.
    /// </summary>
    public void HireZoologist()
    {
        FindObjectOfType<Zoologist>().AcquireZoologist();
        Toolbox.instance.characterManager.spawnNewCharacter("Zooey", false, 1417, 1);
        Chat.instance.displayMessage(3, Chat.MessageType.Settler_Arrived_or_Hired);
    }

    /// <summary>
    /// Removes the quest-giving bunny if the island instance exists, otherwise only warns; Moonie
    /// is spawned and the recruit recorded either way.
    /// </summary>
    public void HireMoonBunny()
    {
        if (MoonBunnyIsland.instance)
        {
            MoonBunnyIsland.instance.DestroyMoonBunnyQuestGiverNpc();
        }
        else
        {
            Debug.LogWarning("MoonBunnyIsland.instance is null! The bunny there won't be properly destroyed. This will occur if you triggered this by cheat and have not gone to moon island to instantiate the island.");
        }

        Toolbox.instance.characterManager.spawnNewCharacter("Moonie", false, 1418, 5, 0, 0, 0);
        Chat.instance.displayMessage(3, Chat.MessageType.Settler_Arrived_or_Hired);

        Game.current.moonBunnyRecruited = true;
    }

    /// <summary>
    /// Marks the ending seen, hides the letterbox bars and closes the panel before saving and
    /// loading BeyondTheSeaScene.
    /// </summary>
    public void SaveGameAndGoToEndingBeyondTheSeaScene()
    {
        Game.current.hasSeenBeyondTheSeaCutscene = true;
        CanvasGlobal.instance.letterbox.hideBlackBars();
        close?.Invoke();
        // Logs whether the SaveAndGoToEnding singleton is missing.
        print(Singleton<SaveAndGoToEnding>.instance == null);
        Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene("BeyondTheSeaScene");
    }

    /// <summary>
    /// Copies each character assigned to the Rocket building into save data and stores the array in
    /// Game.current before the save-and-load call.
    /// </summary>
    public void SaveGameAndGoToRocketCinematicScene()
    {
        List<Character> assignedChars = BuildingManager.instance.GetBuildingByType(BuildingType.Rocket).assignedCharacters;
        List<CharacterSaveData> finalCharacterSaveData = new List<CharacterSaveData>();
        foreach (Character chars in assignedChars)
        {
            finalCharacterSaveData.Add(CharacterManager.instance.SaveCharacterIntoCSD(chars));
        }
        Game.current.charactersAssignedToRocket = finalCharacterSaveData.ToArray();

        Singleton<SaveAndGoToEnding>.instance.SaveGameAndLoadScene("RocketCinematic");
    }

    /// <summary>
    /// Returns the first building, in BuildingManager order, whose outputs alone hold at least the
    /// quantity; outputs are not summed, so two buildings with 6 each cannot meet a request for 10.
    /// Null when none qualifies.
    /// </summary>
    BuildingScript GetBuildingWithRequestedItem(ItemType itemType, int itemQuantity)
    {
        foreach (BuildingScript bs in BuildingManager.instance.buildings)
        {
            if (bs.GetItemCountInOutputs(itemType) >= itemQuantity)
            {
                return bs;
            }
        }
        return null;
    }


    /// <summary>
    /// Wires Yes and No for the settler offers in dialogs 5 and 7.
    /// </summary>
    private void assignYesToGetSettlerAndNoToLeaveBoat()
    {
        btn1.onClick.AddListener(delegate
        {
            bool isTakenFromOutput = false;
            bool isTakenFromResearch = false;

            bool playerHasResearchedAutomation = Game.current.CheckIfHasResearched(ResearchType.Automation);
            // A request of zero skips every check and deploys at once.
            if (Game.current.newSettlerRequiredResources > 0)
            {
                // The inventory check runs first, with false as its third argument.
                isTakenFromOutput = Inventory.instance.CheckIfEnoughItems((ItemType)Game.current.newSettlerRequiredItem, Game.current.newSettlerRequiredResources, false, true);

                // Building outputs are tried only if the inventory falls short and Automation is
                // researched.
                if (!isTakenFromOutput && playerHasResearchedAutomation)
                {
                    BuildingScript buildingWithRequestedItem = GetBuildingWithRequestedItem((ItemType)Game.current.newSettlerRequiredItem, Game.current.newSettlerRequiredResources);

                    if (buildingWithRequestedItem != null)
                    {
                        // Takes the full amount from every output slot that produces the item; the
                        // building was chosen because the count across its outputs was enough.
                        for (int i = 0; i < buildingWithRequestedItem.resourcesProduced.Length; i++)
                        {
                            if (buildingWithRequestedItem.resourcesProduced[i] == (ItemType)Game.current.newSettlerRequiredItem)
                            {
                                buildingWithRequestedItem.TakeOutResources(i, Game.current.newSettlerRequiredResources);
                            }
                        }
                        // Counts as paid once a building was found.
                        isTakenFromResearch = true;
                    }
                }
            }

            if (Game.current.newSettlerRequiredResources == 0 || isTakenFromOutput || isTakenFromResearch)
            {
                // The first settler on the selected boat is the one that joins, and the same index
                // goes into the deploy list.
                int settlerToDeploy = 0;

                bool male = Toolbox.instance.boatManager.selectedBoat.settlers[settlerToDeploy].isMale;
                string name = Toolbox.instance.boatManager.selectedBoat.settlers[settlerToDeploy].name;
                int type = Toolbox.instance.boatManager.selectedBoat.settlers[settlerToDeploy].traitType;
                int level = Toolbox.instance.boatManager.selectedBoat.settlers[settlerToDeploy].traitLevel;
                int skinColor = Toolbox.instance.boatManager.selectedBoat.settlers[settlerToDeploy].skinColor;
                Toolbox.instance.characterManager.spawnNewCharacter(name, male, type, level, skinColor);

                MultiplayerEvents.instance.leaveBoat(new int[] { settlerToDeploy }, Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
                Game.current.hasNewArrival = true;

                // Display message about new person arriving
                if (!PhotonNetwork.OfflineMode)
                {
                    // Online the chat names the local player; offline it names the settler.
                    Chat.instance.displayMessage(8, Chat.MessageType.Settler_Arrived_or_Hired, "<color=yellow>" + PhotonNetwork.NickName + "</color>");
                }
                else
                {
                    Chat.instance.displayMessage(7, Chat.MessageType.Settler_Arrived_or_Hired, name);
                }

                close.Invoke();
            }
            else if (index == 5)
            {
                // A failed check in dialog 5 explains in dialog 6; in dialog 7 the press only
                // closes.
                Display(6);
            }
            else
            {
                close.Invoke();
            }
        });
        btn2.onClick.AddListener(delegate
        {
            // No sends the boat away with an empty deploy list and sets hasNewArrival back to
            // true.
            MultiplayerEvents.instance.leaveBoat(new int[0], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());
            Game.current.hasNewArrival = true;
            close.Invoke();
        });
    }



    /// <summary>
    /// Replaces msg with the entry for msgEntryKey when localization is on and marks it retrieved,
    /// so the tail does not look it up again. Unlike the tail, an empty result still replaces the
    /// English text.
    /// </summary>
    public void SetLocalizedMessage()
    {
        if (Game.useLocalization)
        {
            msg = LoadDialogStrings.instance.GetLocalizedString(msgEntryKey);
            hasRetrievedLocalizedMessage = true;
        }
    }



    /// <summary>
    /// Localizes all three labels from their keys and sets btnOptions to Localized, so the tail
    /// does not repeat it over formatted labels. The first label falls back to the Continue key
    /// when its entry is empty; the second and third keep their text then, and the second is
    /// skipped when canLocalizeBtn2Text is false.
    /// </summary>
    public void SetLocalizedButtonTexts()
    {
        if (Game.useLocalization)
        {
            string localizedString = LoadDialogStrings.instance.GetLocalizedString(btnText1EntryKey);
            if (!string.IsNullOrEmpty(localizedString))
            {
                btnText1.text = localizedString;
            }
            else
            {
                btnText1.text = LoadDialogStrings.GetKey("Continue");
            }

            if (canLocalizeBtn2Text)
            {
                localizedString = LoadDialogStrings.instance.GetLocalizedString(btnText2EntryKey);
                if (!string.IsNullOrEmpty(localizedString))
                {
                    btnText2.text = localizedString;
                }
            }

            localizedString = LoadDialogStrings.instance.GetLocalizedString(btnText3EntryKey);
            if (!string.IsNullOrEmpty(localizedString))
            {
                btnText3.text = localizedString;
            }

            btnOptions = BtnOptions.Localized;
        }
    }



    /// <summary>
    /// Free housing is the maximum people minus current people; below 1, for example 8 of 8 used,
    /// dialog 3 explains. Otherwise Alf spawns, the camera resets, the boat leaves with new int[1],
    /// a one-element list holding settler 0, a chat line is posted and the panel closes.
    /// </summary>
    public void inviteAlfOnboard()
    {
        if ((Toolbox.instance.resourceManager.getMaxResource(ResourceType.People) - Toolbox.instance.resourceManager.getResource(ResourceType.People)) < 1)
        {
            Display(3);
        }
        else
        {
            // Spawn Alf
            Game.current.hasHiredAlf = true;
            Toolbox.instance.characterManager.spawnNewCharacter("Alf", true, 1414, 1, 0, 0, 0);
            Toolbox.instance.resetCamera();
            MultiplayerEvents.instance.leaveBoat(new int[1], Toolbox.instance.boatManager.selectedBoat.GetArrayIndexOfThisSettlerBoat());

            if (!PhotonNetwork.OfflineMode)
            {
                Chat.instance.displayMessage(8, Chat.MessageType.Settler_Arrived_or_Hired, "<color=yellow>" + PhotonNetwork.NickName + "</color>");
            }
            else
            {
                Chat.instance.displayMessage(7, Chat.MessageType.Settler_Arrived_or_Hired, "Alf");
            }

            close.Invoke();
        }
    }

    /// <summary>
    /// Returns from the Air Engine ending to normal play: hides the air group, closes the end
    /// cinematic, hides the letterbox bars, closes the panel and re-enables the main canvas.
    /// </summary>
    void ContinuePlayingAfterBuildingAirEngine()
    {
        Toolbox.instance.airGroup.SetActive(false);
        Toolbox.instance.endCinematic.close();
        CanvasGlobal.instance.letterbox.hideBlackBars();
        close?.Invoke();
        Toolbox.instance.canvas.enabled = true;
    }


    /// <summary>
    /// Runs whenever the panel is hidden, including on every button press; it resets the camera
    /// when a preset other than 0 is active and Toolbox still exists.
    /// </summary>
    void OnDisable()
    {
        if (Toolbox.instance && Toolbox.instance.currentCam != 0)
        {
            Toolbox.instance.resetCamera();
        }
    }



}
