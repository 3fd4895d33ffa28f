/*
 * A scene-wide singleton holds the localized dialog lists and times the ambient chatter. Start
 * fills the lists once for the current scene and waits initialDelay seconds before looping. In the
 * main menu it makes a random spawned person's Speaker talk; in the game scene it makes the
 * nearest human character who can speak talk. It then waits a random time between
 * minMaxSpeakInterval.x and .y seconds, 40 to 80 by default. Speaker reads settlerDialogList and
 * botDialogList directly, so they are filled before the first wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeakManager : MonoBehaviour
{
    public static SpeakManager instance;
    public Vector2 minMaxSpeakInterval = new Vector2(40, 80);
    private float speakCooldown;
    public float speechDuration = 6.0f;
    public float initialDelay = 1.0f;
    private float elapsed;

    public List<string> menuDialogList = new();
    public List<string> settlerDialogList = new();
    public List<string> botDialogList = new();

    private void Awake()
    {
        Initialize();
    }

    /// <summary>
    /// Whichever SpeakManager runs this last becomes the one every Speaker reaches.
    /// </summary>
    public void Initialize()
    {
        instance = this;
    }

    private void InitializeDialogs()
    {
        if (Scenes.isMainMenu)
        {
            for (int i = 0; i < 22; i++)
            {
                // Keys use three-digit numbers, so i = 7 gives "speaker_menu_007"; empty results
                // are skipped, which can leave fewer than 22 entries.
                string key = LoadMessageStrings.GetKey("speaker_menu_" + i.ToString("D3"));
                if (key != "")
                {
                    menuDialogList.Add(key);
                }
            }
        }

        if (Scenes.isGameScene)
        {
            for (int i = 0; i < 21; i++)
            {
                // Speaker.speakCR indexes this list by message number 0 to 20, which lines up with
                // the key numbers only when all 21 keys give non-empty text.
                string msg = LoadMessageStrings.GetKey("speaker_settler_" + i.ToString("D3"));
                if (msg != "")
                {
                    if(i == 5)
                    {
                        // Formatting happens once here, so message 7 carries the farm count at
                        // load time, not the count when it is spoken.
                        msg = string.Format(msg, Item.GetSprite(ItemType.Booze), BuildingManager.instance.GetBuildingData(BuildingType.Distiller));
                    }
                    else if(i == 7)
                    {
                        msg = string.Format(msg, BuildingManager.instance.GetBuildingCount(BuildingType.Farm));
                    }

                    settlerDialogList.Add(msg);
                }
            }

            for (int i = 0; i < 11; i++)
            {
                string key = LoadMessageStrings.GetKey("speaker_bot_" + i.ToString("D3"));
                if (key != "")
                {
                    botDialogList.Add(key);
                }
            }
        }
    }

    private IEnumerator Start()
    {
        InitializeDialogs();

        yield return new WaitForSeconds(initialDelay);
        while (true)
        {
            if (Scenes.isMainMenu)
            {
                Speaker speaker = MainMenu.instance.personSpawner.GetRandomPerson().GetComponent<Speaker>();
                if(speaker != null)
                {
                    speaker.speak();
                }
            }
            else if (Scenes.isGameScene)
            {
                Character c = Toolbox.instance.characterManager.GetNearestHumanCharacterWhoCanSpeak();
                if(c != null)
                {
                    c.speaker.speak();
                }
            }

            // The float overload of Random.Range includes both ends, so any wait from 40 to 80
            // seconds is possible with the defaults.
            speakCooldown = Random.Range(minMaxSpeakInterval.x, minMaxSpeakInterval.y);
            yield return new WaitForSeconds(speakCooldown);
        }
    }
}
