/*
 * Developer button on a character panel that gives the panel's character a trait. It either
 * applies the fixed traitType and traitLevel at once or opens a picker panel. OnEnable hides the
 * button's image and label unless developer mode is on and the character can learn traits, and
 * turns the object off when there is no panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using NaughtyAttributes;
using TMPro;

public class InstantlyLearnTrait : MonoBehaviour
{
    public CharPanel charPanel;

    /// <summary>
    /// Enum arithmetic: the default is the value five below LostSoul's underlying number.
    /// </summary>
    public TraitType traitType = TraitType.LostSoul - 5;
    [Range(1, 5)] public int traitLevel = 1;

    [Header("Optional UI panel")]
    [Tooltip("If this is ticked, we instantiate a pretty UI to select and add a desired trait with a level slider.")]
    public bool useUi;
    public InstantlyLearnTraitPanel instantlyLearnTraitPanelUiPrefab;
    public InstantlyLearnTraitPanel instantlyLearnTraitPanel;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    private void OnEnable()
    {
        if (charPanel != null)
        {
            // Only the image and the label are toggled; the click listener added in Start stays
            // attached.
            GetComponent<Button>().image.enabled = GetComponentInChildren<TMP_Text>().enabled = Game.current.developerMode && charPanel.character.canLearnNewTraitsAndLevelThemUp;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    [ContextMenu("Learn or Set Trait")]
    void ClickedBtn()
    {
        if (useUi)
        {
            // The picker is created once under the UI manager and reused; the character is
            // assigned after Open on every click.
            if (instantlyLearnTraitPanel == null)
            {
                instantlyLearnTraitPanel = Instantiate(instantlyLearnTraitPanelUiPrefab, UIManager.instance.transform);
            }
            instantlyLearnTraitPanel.Open();
            instantlyLearnTraitPanel.character = charPanel.character;
        }
        else
        {
            charPanel.character.learner.CheatInstantlyAddOrSetTrait(traitType, traitLevel);
        }
    }

}
