/*
 * Sets up the companion-unlock screen each time it is enabled. It chooses between the
 * bonus-companion title and the new-companion title, and shows the gift popup only before the
 * first ascension. On an early first run (furthest distance at most 300) it also opens popup 66
 * once, after a one-second delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;

public class BonusCompanionUI : MonoBehaviour
{
    public UnityEngine.Localization.Components.LocalizeStringEvent titleText;
    public LocalizedString youUnlockedANewCompanionReference;
    public LocalizedString bonusCompanionReference;
    public PopupScript giftPopupScript;

    void OnEnable()
    {
        if(Game.current.ascensions == 0 &&
            Game.current.hasSeenFirstAdventureBonusCompanionPopup == false &&
            Game.current.companionSaveDatas.Count >= 1 && 
            Game.current.furthestDistance <= 300)
        {
            StartCoroutine(ShowPopup66CR());
        }
        
        int distance = Ascension.DistanceOfLastBonusCompanions;
        // Two bonus companions per 50 distance, using integer division; e.g. distance 120 gives
        // 120 / 50 = 2, times 2 = 4.
        int bonusTotal = distance / 50 * 2;
        int num = Game.current.companionSaveDatas.Count - CompanionManager.instance.freeCompanions;

        // An odd count of non-free companions below that total gets the bonus title; e.g. num 3
        // with total 4 qualifies, num 4 does not.
        var showBonus = Game.current.ascensions == 0 && num % 2 == 1 && num < bonusTotal;
        titleText.StringReference = showBonus ? bonusCompanionReference : youUnlockedANewCompanionReference;

        this.giftPopupScript.gameObject.SetActive(Game.current.ascensions == 0);
        this.giftPopupScript.body = string.Format(LoadPopupStrings.GetKey("popup066_body"), distance);
    }
    
    IEnumerator ShowPopup66CR()
    {
        yield return new WaitForSeconds(1f);
        PopupBox.instance.OpenPopup(66, new string[] { "300" }, null, null, BtnOptions.Okay);
        Game.current.hasSeenFirstAdventureBonusCompanionPopup = true;
    }
}
