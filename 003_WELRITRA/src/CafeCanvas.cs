/*
 * Drives the cafe build HUD. Each frame it copies CafeManager's materials, comfort and people
 * counts into text fields and fills the comfort circle. Number keys select category tabs and F1 to
 * F10 select props in the active group, both through PropButtonManager. Awake publishes the static
 * instance and hides the interaction buttons, and Start fills the person popup's placeholder once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class CafeCanvas : MonoBehaviour
{
	public static CafeCanvas instance;

	public Canvas canvas;

	public TextMeshProUGUI materialsText;
	public TextMeshProUGUI comfortText;
	public TextMeshProUGUI peopleText;
	public Button slideUpDownBtn;
	public Image comfortProgressCircle;
	
	public GameObject interactObjButtons;
	public GameObject buildInstructions;
	public Transform bottomGroup;

	[Header("UI Settings")]
	public bool closeUiAfterSelectingProp = true;

	public PropButtonManager propButtonManager;
	public CafeFoodUI cafeFoodUI;
	public PropInfoPanel propInfoPanel;
	public PopupScript personPopupScript;

	public bool isInBoathouseMode
	{
		get
		{
			// Only this object's own active flag is checked, so an inactive parent does not clear
			// boathouse mode.
			return enabled && gameObject.activeSelf;
		}
	}


	void Awake()
	{
		instance = this;
		interactObjButtons.SetActive(false);
	}
	
	void Start()
	{
		// This must run only once, because after formatting the body no longer holds its {0}
		// placeholder.
		personPopupScript.body = string.Format(personPopupScript.body, CafeManager.instance.comfortPerPerson + " " + CafeManager.instance.comfortStr);
	}

	void Update()
	{
		if(CafeManager.instance)
		{
			materialsText.text = CafeManager.instance.materials.ToString("D0");
			comfortText.text = CafeManager.instance.comfort.ToString("D0");
			peopleText.text = CafeManager.instance.peopleCount.ToString("D0");
			// The circle fills over 60 seconds; an elapsed time of 30 gives a half circle.
			comfortProgressCircle.fillAmount = CafeManager.instance.comfortElapsedDuration/60f;
		}

		for(int i = 0; i < PropButtonManager.instance.propBtnGroupArray.Length; i++)
		{
			if(i < 10)
			{
				// (i+1)%10 maps group 0 to key "1" and group 9 to key "0".
				if(Input.GetKeyDown((((i+1) % 10) + "")))
				{
					PropButtonManager.instance.ClickedCategoryButton(i);
				}
			}
		}

		for(int i = 0; i < 12; i++)
		{
			if(i < 10)
			{
				if(Input.GetKeyDown("f" + (i+1) + ""))
				{
					PropButtonManager.instance.SelectPropButton(i);
				}
			}
		}
	}

	public static bool IsPointerOverUIObject()
	{
		PointerEventData eventDataCurrentPosition = new 
		PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2
		(Input.mousePosition.x, Input.mousePosition.y);
	
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
	
		return results.Count > 0;
	}
	
}
