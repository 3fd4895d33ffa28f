/*
 * A speech bubble and a resource bubble belong to a character or menu person. speak(msg) shows
 * text for a set duration and hides it through a coroutine; it ignores a repeat of the text
 * already showing and restarts the hide timer for new text. speak() with no arguments picks a line
 * itself: in the main menu it steps through the menu lines in order using a static index shared by
 * all speakers, and in the game it picks at random among settler lines that fit the current
 * buildings. Start sends one greeting when a non-player character appears after the game has
 * started.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Speaker : CharacterBase
{
    public ChatBubble chatBubble;
    public Image speechBubble;
    public TextMeshProUGUI speechText;
    public TextMeshProUGUI resourceBubbleText;
    public Image resourceBubble;
    public Image resourceIcon;

    /// <summary>
    /// isSpeaking follows the bubble object's active state, which speak sets and the hide coroutine
    /// clears.
    /// </summary>
    public bool isSpeaking
    {
        get { return speechBubble.gameObject.activeSelf; }
    }

    private string previousMessage = "";

    private float speechDuration;
    private IEnumerator hideSB;

    /// <summary>
    /// These are static, so every Speaker shares them; speechIndexMenu is the current position in
    /// the menu line cycle.
    /// </summary>
    public static int speechIndex;
    public static int speechIndexMenu;

    /// <summary>
    /// This expects objects named "SpeechBubble" and "ChatBubbleResource" beside the chat bubble
    /// under its parent, and a "ResourceIcon" child under the chat bubble.
    /// </summary>
    private void Reset()
    {
        chatBubble = GetComponentInChildren<ChatBubble>(true);
        speechBubble = chatBubble.transform.parent.Find("SpeechBubble").GetComponent<Image>();
        speechText = speechBubble.GetComponentInChildren<TextMeshProUGUI>(true);
        resourceBubble = chatBubble.transform.parent.Find("ChatBubbleResource").GetComponent<Image>();
        resourceBubbleText = resourceBubble.GetComponentInChildren<TextMeshProUGUI>(true);
        resourceIcon = chatBubble.transform.Find("ResourceIcon").GetComponent<Image>();
    }

    private void Start()
    {
        if (Scenes.isMainMenu)
        {
            // For example, a 200 by 100 bubble with font size 20 becomes 250 by 125 with font size
            // 25.
            float mult = 1.25f;
            speechBubble.GetComponent<RectTransform>().sizeDelta *= mult;
            speechText.fontSize *= mult;

            return;
        }
        
        // Because of the hasStarted check, only characters that start after Toolbox reports the
        // game as started greet; the greeting depends on whether the character is a bot, parrot,
        // CharacterType.Kewi, IsAlf, clone or human, checked in that order.
        if (Scenes.isGameScene && Toolbox.instance.hasStarted)
        {
            if(c.isPlayer == false)
            {
                if (c.isBot)
                {
                    speak(SpeakManager.instance.botDialogList[Random.Range(0, SpeakManager.instance.botDialogList.Count)]);
                }
                else if (c.isParrot)
                {
                    speak(LoadMessageStrings.GetKey("Polly wants a cracker!"));
                }
                else if (c.characterType == CharacterType.Kewi)
                {
                    speak(LoadMessageStrings.GetKey("Kewi!"));
                }
                else if (c.IsAlf)
                {
                    speak(LoadMessageStrings.GetKey("Awesome! I got a house!"));
                }
                else if (c.isClone)
                {
                    if(Random.Range(0, 5) == 0)
                    {
                        speak(LoadMessageStrings.GetKey("speaker_newClone_" + Random.Range(0, 4).ToString("D3")));
                    }
                }
                else if (c.isHuman)
                {
                    // Five base greetings are always candidates, and building counts add more.
                    // With a Distiller and 12 farms the list holds 7 lines, each with a
                    // one-in-seven chance.
                    List<string> sList = new();
                    sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_000"));
                    sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_001"));
                    sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_002"));
                    sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_003"));
                    sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_004"));

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Distiller) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_005"), Item.GetSprite(ItemType.Booze), BuildingData.GetBuildingName(BuildingType.Distiller)));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Farm) >= 10)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_006"), BuildingManager.instance.GetBuildingCount(BuildingType.Farm)));
                    }
                    else if (BuildingManager.instance.GetBuildingCount(BuildingType.Farm) > 0)
                    {
                        sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_007"));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Cookhouse) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_008"), BuildingData.GetBuildingName(BuildingType.Cookhouse)));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Bar) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_009"), BuildingData.GetBuildingName(BuildingType.Bar)));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Water_Tank) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_010"), BuildingData.GetBuildingName(BuildingType.Water_Tank)));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Church) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_011"), BuildingData.GetBuildingName(BuildingType.Church)));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Scuba_Station) > 0)
                    {
                        sList.Add(LoadMessageStrings.GetKey("speaker_newSettler_012"));
                    }

                    if (BuildingManager.instance.GetBuildingCount(BuildingType.Dance_Floor) > 0)
                    {
                        sList.Add(string.Format(LoadMessageStrings.GetKey("speaker_newSettler_013"), BuildingData.GetBuildingName(BuildingType.Dance_Floor)));
                    }

                    speak(sList[Random.Range(0, sList.Count)]);
                }
            }
        }
    }

    private void Update()
    {
        // Because the resource icon's parent is deactivated every frame, ShowResourceChat must be
        // called again each frame to keep it in view.
        HideResourceChat();
    }

    /// <summary>
    /// This overload sets the icon, a white bubble and empty text, but leaves the active state of
    /// the icon's parent unchanged.
    /// </summary>
    public void ShowResourceChat(ItemType itemType)
    {
        resourceIcon.sprite = Inventory.instance.getItemData(itemType).icon;

        resourceBubble.color = Color.white;
        resourceBubbleText.text = "";
    }

    public void ShowResourceChat(ItemData itemData, Color bubbleColor, string plusOrMinusText = "")
    {
        resourceIcon.sprite = itemData.icon;
        // The parent shown here is the same object that Update deactivates on the next frame.
        resourceIcon.transform.parent.gameObject.SetActive(true);
        resourceBubble.color = bubbleColor;
        resourceBubbleText.text = plusOrMinusText;
    }

    public void HideResourceChat()
    {
        resourceIcon.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// The colour is applied after speak because speak resets the bubble to white; it is still
    /// applied when speak returns early.
    /// </summary>
    public void speak(string msg, Color speechColor)
    {
        speak(msg);
        speechBubble.color = speechColor;
    }

    public void speak(string msg, float customSpeechDuration = -1.0f)
    {
        // When there is no PersonSpawner, talking is always allowed.
        if (PersonSpawner.instance && !PersonSpawner.instance.allowTalking) { return; }

        // Repeating the text already showing does nothing, so the repeat neither extends its
        // display nor restarts its timer.
        if (speechBubble.gameObject.activeSelf && previousMessage == msg)
        {
            return;
        }

        speechDuration = SpeakManager.instance.speechDuration;
        // -1 means use the manager's default; any other value, including 0, replaces it.
        if(customSpeechDuration != -1.0f)
        {
            speechDuration = customSpeechDuration;
        }

        previousMessage = speechText.text = msg;
        speechBubble.color = Color.white;
        // The pending hide is stopped before a new one starts, so the old timer cannot cut the new
        // message short.
        if (speechBubble.gameObject.activeSelf)
        {
            StopCoroutine(hideSB);
        }
        hideSB = hideSpeechBubbleCR();
        StartCoroutine(hideSB);
        speechBubble.gameObject.SetActive(true);
    }

    public void speak()
    {
        if (PersonSpawner.instance && PersonSpawner.instance.allowTalking == false)
        {
            return;
        }

        // With a delay of 0 the coroutine reaches speak without yielding, so the line is shown
        // during this call.
        StartCoroutine(speakCR(0.0f));
    }

    private IEnumerator speakCR(float delay)
    {
        if(delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        
        string s = "";

        if (Scenes.isMainMenu)
        {
            // The menu list is rebuilt on each call with the same filtering SpeakManager uses for
            // menuDialogList.
            List<string> keys = new();
            for (int i = 0; i < 22; i++)
            {
                string key = LoadMessageStrings.GetKey("speaker_menu_" + i.ToString("D3"));
                if(key != "")
                {
                    keys.Add(key);
                }
            }

            s = keys[speechIndexMenu];
            speechIndexMenu++;
            if(speechIndexMenu >= keys.Count)
            {
                speechIndexMenu = 0;
            }
        }
        else
        {
            // The candidates are 0 to 4 plus one number from each of the eight building pairs, so
            // there are always 13, each with a one-in-thirteen chance.
            List<int> possMsgs = new();

            //Always possible:
            possMsgs.Add(0);
            possMsgs.Add(1);
            possMsgs.Add(2);
            possMsgs.Add(3);
            possMsgs.Add(4);

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Distiller) > 0)
            {
                possMsgs.Add(5);
            }
            else
            {
                possMsgs.Add(6);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Farm) > 0)
            {
                possMsgs.Add(7);
            }
            else
            {
                possMsgs.Add(8);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Cookhouse) > 0)
            {
                possMsgs.Add(9);
            }
            else
            {
                possMsgs.Add(10);
            }


            if (BuildingManager.instance.GetBuildingCount(BuildingType.Bar) > 0)
            {
                possMsgs.Add(11);
            }
            else
            {
                possMsgs.Add(12);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Water_Tank) > 0)
            {
                possMsgs.Add(13);
            }
            else
            {
                possMsgs.Add(14);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Church) > 0)
            {
                possMsgs.Add(15);
            }
            else
            {
                possMsgs.Add(16);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Scuba_Station) > 0)
            {
                possMsgs.Add(17);
            }
            else
            {
                possMsgs.Add(18);
            }

            if (BuildingManager.instance.GetBuildingCount(BuildingType.Dance_Floor) > 0)
            {
                possMsgs.Add(19);
            }
            else
            {
                possMsgs.Add(20);
            }

            int message = possMsgs[Random.Range(0, possMsgs.Count)];

            // The chosen number is used directly as an index into settlerDialogList.
            s = SpeakManager.instance.settlerDialogList[message];
        }
        
        speak(s);
    }

    /// <summary>
    /// This hides the text's parent, which is the object isSpeaking reads when the text sits
    /// directly under speechBubble.
    /// </summary>
    private IEnumerator hideSpeechBubbleCR()
    {
        yield return new WaitForSeconds(speechDuration);
        speechText.transform.parent.gameObject.SetActive(false);
    }
}
