/*
 * Shows a notice button with an arriving trader's icon and name. The button hides itself after
 * showDuration seconds, or when clicked through TraderManager, which also moves the camera.
 */
using System.Collections;
using System.Collections.Generic;
using DamageNumbersPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TraderArrivingButton : MonoBehaviour {

    public TextMeshProUGUI text;
    public Image traderIcon;
    public float showDuration = 15f;

    IEnumerator hideCoroutine;
	
    private void Awake()
    {
	    GetComponent<Button>().onClick.AddListener(()=> Toolbox.instance.traderManager.ClickedTraderArrivingButton());
    }

    public void SetTrader(TraderData traderData)
    {
	    traderIcon.sprite = traderData.icon;
	    // The suffix is localized only when Game.useLocalization is on; otherwise the English text
	    // is used.
	    text.text = traderData.traderName + " " + (Game.useLocalization ? LoadMessageStrings.GetKey("is arriving") : "is arriving");
    }

    public void Show()
    {
	    gameObject.SetActive(true);
	    hideCoroutine = HideAfterDurationCR();
	    StartCoroutine(hideCoroutine);
    }

    IEnumerator HideAfterDurationCR()
    {
	    yield return new WaitForSeconds(showDuration);
	    Hide();
    }

    public void Hide()
    {
	    // Stopping the timer here keeps a pending hide from running after a manual Hide.
	    if(hideCoroutine != null) StopCoroutine(hideCoroutine);
	    gameObject.SetActive(false);
    }
    
}
