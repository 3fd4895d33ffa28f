/*
 * Responds to a click on an NPC by first opening its configured dialog, if any, and then running
 * behaviour chosen by npcType, which mostly picks a dialog index from progress values on
 * Game.current. Awake keeps the inspector's dialogIndex as a default so that
 * ResetNextDialogToDefault can restore it after other code changes it. That method and
 * DeactivateParentWithoutClosingDialog switch the parent object on or off and set the
 * alsoCloseDialog flag on the nearest OnTriggerEnterActivateObject to match.
 */
using TMPro;
using UnityEngine;

// This script set trigger the npc's onclick upon being clicked by the player.
public class OnClickedNPC : MonoBehaviour
{
    public enum NPCType
    {
        DoNothing,
        Trader,
        Wizard,
        LaternLoverBunny,
        BunnyForgeGuard,
        PartyBunny,
        StarSignBunny,
        Captain,
        TreasurePile,
        Fairy,
        Aquaman,
        Unused1,
        Unused2
    }

    /// <summary>
    /// A negative value skips this generic dialog, but the npcType branch in ClickThisObj still
    /// runs either way.
    /// </summary>
    [Tooltip("If >= 0, will trigger a dialog when OnMouseDown is called.")] public int dialogIndex = -1;
    public NPCType npcType;

    /// <summary>
    /// Set only when a Trader NPC is clicked, and cleared at the start of every click, so it is
    /// null after clicking any other type or when no Trader was found.
    /// </summary>
    public Trader trader { get; private set; }

    /// <summary>
    /// Copy of dialogIndex taken in Awake; the flag below records that the copy exists, so a reset
    /// that runs before Awake leaves dialogIndex untouched.
    /// </summary>
    int defaultDialogIndex;
    bool hasSetDefaultDialog = false;

    private void Awake()
    {
        defaultDialogIndex = dialogIndex;
        hasSetDefaultDialog = true;
    }

    public void ClickThisObj()
    {
        trader = null;
        // The generic dialog opens before the type branch, so an NPC with both an index and a type
        // shows this dialog and then does whatever its branch does.
        if (dialogIndex >= 0)
        {
            Dialog.instance.lastClickedNpc = this;
            Dialog.instance.Display(dialogIndex);
        }
        if (npcType == NPCType.Trader)
        {
            // The Trader is searched from the parent downward, so it may sit on a sibling object
            // rather than on this one.
            trader = transform.parent.GetComponentInChildren<Trader>();
            if (trader != null)
            {
                Dialog.instance.lastClickedTrader = trader;
                trader.Talk();
            }
            else
            {
                PopupBox.instance.OpenPopup("Error: Trader null", btn0Text: "Okay");
            }
        }
        else if (npcType == NPCType.Wizard)
        {
            GetComponentInParent<Wizard>().ClickedWizard();
        }
        else if (npcType == NPCType.Fairy)
        {
            WizardCanvas.instance.OpenWizardFinderPanel();
        }
        else if (npcType == NPCType.Aquaman)
        {
            // The counts -1 and 5 to 8 each map to a fixed dialog. Any other count is added to
            // 243, so 2 completed quests gives dialog 245.
            if (Game.current.aquamanQuestsCompleted == -1)
            {
                Dialog.instance.Display(239);
                return;
            }

            if (Game.current.aquamanQuestsCompleted == 5)
            {
                Dialog.instance.Display(265);
                return;
            }
            else if (Game.current.aquamanQuestsCompleted == 6)
            {
                Dialog.instance.Display(266);
                return;
            }
            else if (Game.current.aquamanQuestsCompleted == 7)
            {
                Dialog.instance.Display(248);
                return;
            }
            else if (Game.current.aquamanQuestsCompleted == 8)
            {
                Dialog.instance.Display(250);
                return;
            }

            Dialog.instance.Display(243 + Game.current.aquamanQuestsCompleted);
        }
        else if (npcType == NPCType.LaternLoverBunny)
        {
            // Three stages: before the free lanterns are gained, while fewer than five have been
            // released, and then a one-time dialog until the sky lantern UI has been seen, after
            // which the UI opens directly.
            if (!Game.current.hasGainedFreeSkyLanternsFromMoonBunny)
            {
                Dialog.instance.Display(166);
            }
            else
            {
                if (Game.current.lanternsReleased < 5 )
                {
                    Dialog.instance.Display(167);
                }
                else
                {
                    if (Game.current.lanternsReleased >= 5 && !Game.current.hasSeenSkyLanternUI)
                    {
                        Dialog.instance.Display(169);
                    }
                    else
                    {
                        UIManager.instance.skyLanternUIContainer.Open();
                    }
                }
            }
        }
        else if (npcType == NPCType.BunnyForgeGuard)
        {
            // The checks run in order and stop at the first match; when none of them match,
            // nothing happens for this type.
            if (!Game.current.hasUnlockedMoonforge)
            {
                Dialog.instance.Display(164);
                return;
            }
            else if (Main.instance.gameData.lockFinalMooncakeUpdateContent)
            {
                Dialog.instance.Display(180);
                return;
            }
            else if (!Game.current.hasMoonBunnyGuardDisappeared)
            {
                Dialog.instance.Display(165);
                return;
            }
        }
        else if (npcType == NPCType.PartyBunny)
        {
            if (Game.current.moonPartiesThrown == 0)
            {
                Dialog.instance.Display(173);
            }
            else
            {
                Dialog.instance.Display(174);
            }
        }
        else if (npcType == NPCType.StarSignBunny)
        {
            Dialog.instance.Display(181);
        }
        else if (npcType == NPCType.Captain)
        {
            if (!Game.current.hasTakenFreeFlotsam)
            {
                Dialog.instance.Display(184);
            }
            else
            {
                Dialog.instance.Display(188);
            }
        }
    }

    public void ResetNextDialogToDefault()
    {
        if (hasSetDefaultDialog)
        {
            dialogIndex = defaultDialogIndex;
        }
        transform.parent.gameObject.SetActive(true);
        GetComponentInParent<OnTriggerEnterActivateObject>(true).alsoCloseDialog = true;
    }

    public void DeactivateParentWithoutClosingDialog()
    {
        // The flag is cleared before the parent is deactivated, so it is already false when the
        // deactivation happens.
        GetComponentInParent<OnTriggerEnterActivateObject>(true).alsoCloseDialog = false;
        transform.parent.gameObject.SetActive(false);
    }
}
