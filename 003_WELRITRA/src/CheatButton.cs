/*
 * Turns clicks on a set of cheat buttons into debug actions on the running game. Start hooks the
 * sibling Button's click event to ClickedBtn, which derives an index from the GameObject's name
 * and runs the one branch that matches it. The branches toggle flags on Game.current, Trailer,
 * Popup or the orbit camera, grant items and currencies, force equipment, potions or cards, or
 * load another scene. Every click first marks the game as cheated, whichever branch runs.
 */
using Cinemachine;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class CheatButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Requires a Button on the same GameObject; without one, GetComponent returns null and
        // this line throws.
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        // The action is chosen from this GameObject's name, so renaming a button in the scene
        // changes or drops its cheat. Indexes with no branch below still set isCheating.
        int index = Toolbox.GetIndex(name);

        Game.current.isCheating = true;

        if (index == 0)
        {
            Game.current.developerMode = !Game.current.developerMode;

            MessageScript.instance.displayMessageDirectly("Developer Mode " + (Game.current.developerMode ? "ON" : "OFF"));
        }
        else if (index == 1)
        {
            // Each click flips the orbit script's current enabled state. FindAnyObjectByType
            // returns null when no such script is in the scene.
            FindAnyObjectByType<MouseOrbitImproved>().enabled = !FindAnyObjectByType<MouseOrbitImproved>().enabled;
            MessageScript.instance.displayMessageDirectly("Camera orbit toggled");
        }
        else if (index == 2)
        {
            Inventory.instance.AddItem(ItemType.Skill_Point, 10000);
            MessageScript.instance.displayMessageDirectly("+10,000 SP");

        }
        else if (index == 3)
        {

            Trailer.instance.enemyCannotDie = !Trailer.instance.enemyCannotDie;
            MessageScript.instance.displayMessageDirectly("Enemy invincible: " + Trailer.instance.enemyCannotDie);

        }
        else if (index == 4)
        {

            Game.current.IncreaseDistance(25);
        }
        else if (index == 5)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("AscendScene");
        }
        else if (index == 6)
        {
            Game.current.showTimeScaleButtons = !Game.current.showTimeScaleButtons;
            MessageScript.instance.displayMessageDirectly("showTimeScaleButtons: " + (Game.current.showTimeScaleButtons ? "ON" : "OFF"));
        }
        else if (index == 7)
        {
            Inventory.instance.AddItem(ItemType.Coral, 50);
            MessageScript.instance.displayMessageDirectly("+50 Corals");
        }
        else if (index == 8)
        {
            Trailer.instance.playerCannotDie = !Trailer.instance.playerCannotDie;
            MessageScript.instance.displayMessageDirectly("Turtle invincible: " + Trailer.instance.playerCannotDie);
        }
        else if (index == 9)
        {
            Toolbox.instance.equipManager.DropNewRandomEquip();
        }
        else if (index == 10)
        {
            Toolbox.instance.equipManager.CheatGainRandomEquip(Rarity.Ancient);
        }
        else if (index == 11)
        {
            // The message is built before the multiplication, so it shows the new total rather
            // than the gain: with 5 gold it shows +500, and gold then becomes 500.
            MessageScript.instance.displayMessageDirectly(Item.GetSprite(ItemType.Gold) + " +" + Game.ConvertToString(Game.current.gold * 100));
            Game.current.gold *= 100;
        }
        else if (index == 12)
        {
            Game.current.darkness += 50000;
            MessageScript.instance.displayMessageDirectly("<sprite name=Darkness> +50,000");


        }
        else if (index == 13)
        {
            Game.current.dreamsand += 14400;
            MessageScript.instance.displayMessageDirectly("<sprite name=Dreamsand> +14,400");
        }
        else if(index == 14)
        {
            Perks.instance.Debug_MaxAllSkills();
            Perks.instance.Debug_MaxAllSkills();
            MessageScript.instance.displayMessageDirectly("All skills, passives, ascension upgrades maxed!");
        }
        else if (index == 15)
        {
            Toolbox.instance.potionManager.CheatDebugGainRandomPotion();
        }
        else if (index == 16)
        {
            // When every card is already maxed, the reset runs only inside the callback handed to
            // the popup, not at once; otherwise one card is granted immediately.
            if (Game.current.hasMaxedAllCards)
            {
                PopupBox.instance.OpenPopup("You have maxed cards already. Would you like to reset them?","","Yes","No","",1f,()=> {

                    for (int i = 0; i < Game.current.cardsTaken.Length; i++)
                    {
                        Game.current.cardsTaken[i] = 0;
                        Game.current.hasMaxedAllCards = false;
                        CheatGainCard();
                    }

                });
            }
            else
            {
                CheatGainCard();
            }
        }
        else if (index == 17)
        {
            Popup.instance.allowTooltips = !Popup.instance.allowTooltips;
            MessageScript.instance.displayMessageDirectly("allowTooltips: " + (Popup.instance.allowTooltips ? "ON" : "OFF"));
        }
    }

    /// <summary>
    /// Adds one card to the count and lets Toolbox decide whether a card can now be shown.
    /// </summary>
    private void  CheatGainCard()
    {
        Game.current.cards++;
        Toolbox.instance.CheckIfCanShowCard();
    }
}
