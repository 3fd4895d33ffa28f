using NaughtyAttributes;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hover tooltip source: on pointer enter it pushes its texts to the shared Popup and on exit
/// closes it.
/// </summary>
public class PopupScript : MonoBehaviour, IPointerEnterHandler, IPointerUpHandler, IPointerExitHandler
{
	public string title;

	[TextArea(3, 40)]
	public string body;

	[Tooltip("Optional: This text is displayed after the body. Useful if you have a static body but want to concatenate another string to it set in script.")]
	public string bodySuffix;

	public string body2;
	public string body3;
	public CostData[] costDatas;


	[BoxGroup("Sprite")] public Sprite sprite;
	[BoxGroup("Sprite")] public Vector2 spriteSize = new(784, 441);
	public Sprite[] additionalSprites;
	public string[] additionalLabels;

	/// <summary>
	/// Use this for adding Title + tooltip.<br></br>
	/// But do it this way so you can concatenatee a string, for example, show quality + tooltip.
	/// </summary>
	public delegate void OnOpenPopup();

	/// <summary>
	/// Use this for cleaning up tooltip at end of its lifecycle, for example, maps the added sprites to the additional sprite parent + OnClosePopup will toggle the parent back off.
	/// </summary>
	public delegate void OnClosePopup();

	/// <summary>
	/// Use this for adding Title + tooltip.<br></br>
	/// But do it this way so you can concatenatee a string, for example, show quality + tooltip.
	/// </summary>
	public OnOpenPopup onOpen;

	/// <summary>
	/// Use this for cleaning up tooltip at end of its lifecycle, for example, maps the added sprites to the additional sprite parent + OnClosePopup will toggle the parent back off.
	/// </summary>
	public OnClosePopup onClose;

	private Popup popup;

	public PopupDirection popupDirection;

	/// <summary>
	/// Shows an item: its name, description and icon.
	/// </summary>
	public void SetItemData(ItemData data)
	{
		title = data.displayName;
		body = data.displayDesc;
		sprite = data.icon;
	}

	public string finalBody
	{
		get
		{
			return body + (bodySuffix == "" ? "" : "\n" + bodySuffix);
		}
	}

	private bool hasSprite
	{
		get
		{
			return sprite != null;
		}
	}

	/// <summary>
	/// Always false here, so the pointer down/up handlers never open anything and only hover does.
	/// </summary>
	bool isMobile => false;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (isMobile)
		{
			OpenPopup();
		}
	}

	public void eventTriggerPointerUp()
	{
		if (isMobile)
		{
			OpenPopup();
		}
	}
	/// <summary>
	/// For use if IEventSystem is to be attached to a parent game object above ScrollWindow. Drag IPointerEnterHandler to the object this script is attached to.
	/// </summary>
	/// <param name="eventData"></param>
	public void OnPointerUp(PointerEventData eventData)
	{
		if (isMobile)
		{
			OpenPopup();
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Checking enabled stops a disabled component from still reacting to hover events.
		if (!isMobile && enabled)
		{
			OpenPopup();
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (!isMobile && enabled)
		{
			ClosePopup();
		}
	}

	public void ShowTooltip()
	{
		OpenPopup();
	}

	public void HideTooltip()
	{
		ClosePopup();
	}

	/// <summary>
	/// Closes only if this instance opened the tooltip, so disabling an unrelated object doesn't
	/// hide another's tooltip.
	/// </summary>
	void OnDisable()
	{
		if (isMouseOver)
		{
			ClosePopup();
		}
	}

	public bool isMouseOver { get; private set; } = false;

	private void OpenPopup()
	{
		if (popup == null)
		{
			popup = Popup.instance;
		}
		// Bails out if no shared Popup exists in the scene, even when one was set through
		// SetPopup.
		if (Popup.instance == null)
		{
			return;
		}

		// Nothing is shown when every text and the sprite are empty; body2, body3 and costDatas
		// alone do not count.
		if (body.Equals("") && title.Equals("") && bodySuffix.Equals("") && sprite == null)
		{
			return;
		}

		// Auto means fall back to the Popup's own default direction rather than keeping the last
		// caller's choice.
		if (popupDirection != PopupDirection.Auto)
		{
			popup.popupDirection = popupDirection;
		}
		else
		{
			popup.popupDirection = popup.defaultPopupDirection;
		}
		popup.OpenPopup(this, sprite);
		popup.SetSpriteSize(spriteSize);

		// Width clamping runs after OpenPopup because the content sets the size first; -1 or 0
		// disables each bound.
		if (maxWidth > 0 && popup.rectTransform.sizeDelta.x > maxWidth)
			popup.rectTransform.sizeDelta = new Vector2(maxWidth, popup.rectTransform.sizeDelta.y);

		if (minWidth > 0 && popup.rectTransform.sizeDelta.x < minWidth)
			popup.rectTransform.sizeDelta = new Vector2(minWidth, popup.rectTransform.sizeDelta.y);

		// onOpen runs after the base open so callbacks can append to or override the texts just
		// shown.
		if (onOpen != null)
			onOpen();
		isMouseOver = true;
	}

	/// <summary>
	/// Useful when the script is attached to something at runtime that doesn't receive an actual tooltip script, so you can feed the null reference this way.
	/// </summary>
	/// <param name="popup"></param>
	public void SetPopup(Popup popup)
	{
		this.popup = popup;
	}

	/// <summary>
	/// Update text of popup.<br></br><br></br>
	/// This is to be used if I'm changing tooltip text based off of the either
	/// <br></br>onUpdateTooltip
	/// <br></br>or onEnter.
	/// </summary>
	public void updatePopup()
	{
		if (popup == null)
		{
			popup = Popup.instance;
		}

		// Refreshes only while this instance is the one shown, so changes to a hidden tooltip
		// don't pop it open.
		if (popup.isOpen && isMouseOver)
		{
			OpenPopup();
		}
	}

	/// <summary>
	/// onClose and the isMouseOver reset only happen when a Popup instance exists.
	/// </summary>
	private void ClosePopup()
	{
		if (Popup.instance != null)
		{
			popup.ClosePopup();
			if (onClose != null)
				onClose();
			isMouseOver = false;
		}

	}

	[Header("Display Options")]

	/// <summary>
	/// If value is above 0, tooltip width will be increased if less than this value
	/// </summary>
	[Tooltip("If value is above 0, tooltip width will be increased if less than this value")]
	public int minWidth = -1;

	/// <summary>
	/// If value is above 0, will cap the tooltip width to no more than this value
	/// </summary>
	[Tooltip("If value is above 0, will cap the tooltip width to no more than this value")]
	public int maxWidth = -1;

	[ShowIf("useCustomColor")] public Color customPanelColor = Color.black;
	public bool useCustomColor;

	public void setText(string title, string body)
	{
		this.title = title;
		this.body = body;
	}
}
