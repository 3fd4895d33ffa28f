/*
 * Keeps a live count of idle workers of one character type. Tick runs five times a second: it
 * picks the icon sprite and hides the parent panel when no characters of that type exist. It then
 * counts idle humans and bots, or birds free for jobs, and writes the colored label.
 * SetPanelActiveSelf lets other code force the panel hidden, and a click opens a menu tab.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CharacterState = CharState;

public class IdleSettlerText : MonoBehaviour
{
    /// <summary>
    /// External visibility switch; the panel shows only when both this flag and isVisible are true.
    /// </summary>
    bool isActive = true;
    public Button button;
    public Image parentPanelImage;
    public TextMeshProUGUI idleSettlerText;
    public CharacterType characterType;

    private bool isVisible;
    private ParrotManager parrotManager;

    void Reset()
    {
        idleSettlerText = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        this.button.onClick.AddListener(ClickedBtn);

        if (this.characterType != CharacterType.Human)
        {
            // Non-human types read their counts from a bird manager. Humans use the character
            // manager, so parrotManager stays null for them.
            this.parrotManager = BirdManager.GetBirdManager(this.characterType);
        }

        StartCoroutine(Tick());
    }

    void ClickedBtn()
    {
        Toolbox.instance.menuPanelContainer.SelectTab(7);
    }

    public void SetPanelActiveSelf(bool isActive)
    {
        this.isActive = isActive;
        // Uses the isVisible value from the last tick. Hiding sets zero scale instead of
        // deactivating, so the panel's objects stay active.
        this.parentPanelImage.transform.localScale = this.isVisible & isActive ? Vector3.one : Vector3.zero;
    }

    IEnumerator Tick()
    {
        while (true)
        {
            string str = "<sprite name=People>";

            if (this.characterType == CharacterType.Monkey)
            {
                str = Item.GetSprite(ItemType.Primate);
            }
            else if (this.characterType == CharacterType.Robot)
            {
                str = Item.GetSprite(ItemType.Robot);
            }

            if (this.characterType == CharacterType.Human)
            {
                this.isVisible = Toolbox.instance.characterManager.characters.Count > 0;
            }
            else
            {
                this.isVisible = this.parrotManager.birdCount > 0;
            }

            this.parentPanelImage.transform.localScale = this.isVisible && this.isActive ? Vector3.one : Vector3.zero;

            int count = 0;

            if (this.characterType == CharacterType.Human)
            {
                foreach (Character c in Toolbox.instance.characterManager.characters)
                {
                    if (c.isHuman || c.isBot)
                    {
                        // Injured characters are left out even when their state is Idle.
                        if (!c.isInjured && c.agentAi.state == CharacterState.Idle) count++;
                    }
                }
            }
            else
            {
                foreach (Parrot parrot in this.parrotManager.parrots)
                {
                    if (parrot.ai.canTakeJobs)
                    {
                        count++;
                    }
                }
            }

            this.idleSettlerText.text = count.ToString() + " " + LoadGeneralStrings.GetKey("Idle") + " "+ str;

            // Color steps: 0 gives orange, 1 or 2 give yellow, 3 or more give white.
            if(count <= 0)
            {
                this.idleSettlerText.color = new Color(1f,0.5f,0f);
            }
            else if(count <= 2)
            {
                this.idleSettlerText.color = Color.yellow;
            }
            else
            {
                this.idleSettlerText.color = Color.white;
            }

            // The loop never ends; the coroutine stops only when this GameObject is deactivated or
            // destroyed.
            yield return new WaitForSeconds(0.2f);
        }
    }
}
