/*
 * Shows one on-screen message at a time and queues others. displayMessage sets the text, duration
 * and colour style; LateUpdate counts unscaled time, fades the panel after the duration, and then
 * pops the next queued message. queuedMessages and messageDurations are parallel lists, appended
 * and removed together, so they must stay the same length. The keyed overloads fetch text from the
 * message table, use the key when no text is found, and format arguments in before display.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : MonoBehaviour
{
	public static MessageScript instance;

	public Image messagePanel;

	public TextMeshProUGUI messageText;

	private CanvasGroup canvasGroup;

	private float durationOnScreen;

	public float durationOfMessage = 2f;

	public List<string> queuedMessages = new List<string>();

	public List<float> messageDurations = new List<float>();

	public Color32 warlockPanelColor;

	public Color32 warlockTextColor;

	public Color32 guardianPanelColor;

	public Color32 guardianTextColor;

	/// <summary>
	/// Passed to every queued message popped in LateUpdate, so a queued message takes the style of
	/// the message last shown directly.
	/// </summary>
	public string currentStyle = "";

	private Color32 defaultPanelColor;

	private Color32 defaultTextColor;

	public const string RED = "RED";

	public const string BLUE = "BLUE";

	private void Awake()
	{
		// The colours present at Awake are kept so that setNormalColor can restore them after a
		// styled message.
		defaultPanelColor = messagePanel.color;
		defaultTextColor = messageText.color;
		canvasGroup = GetComponent<CanvasGroup>();
		instance = this;
	}

	private void Start()
	{
		messagePanel.gameObject.SetActive(value: false);
	}

	public void setGuardianColor()
	{
		messageText.color = guardianTextColor;
		messagePanel.color = guardianPanelColor;
	}

	public void setWarlockColor()
	{
		messageText.color = warlockTextColor;
		messagePanel.color = warlockPanelColor;
	}

	public void setNormalColor()
	{
		messageText.color = defaultTextColor;
		messagePanel.color = defaultPanelColor;
	}

	private void LateUpdate()
	{
		// Unscaled time keeps messages timing out even while Time.timeScale is 0.
		durationOnScreen += Time.unscaledDeltaTime;
		if (durationOnScreen >= durationOfMessage)
		{
			// Fades at three alpha units per second, so a fully shown panel is gone in about a
			// third of a second.
			canvasGroup.alpha -= Time.unscaledDeltaTime * 3f;
			if (queuedMessages.Count == 0)
			{
				if (canvasGroup.alpha <= 0f)
				{
					messagePanel.gameObject.SetActive(value: false);
				}
				return;
			}
			// With a message waiting, the fade is cut short. The panel is turned off first so that
			// displayMessage sees it inactive and shows the next message at once instead of
			// queuing it again.
			messagePanel.gameObject.SetActive(value: false);
			string message = queuedMessages[0];
			float num = messageDurations[0];
			queuedMessages.RemoveAt(0);
			messageDurations.RemoveAt(0);
			displayMessage(message, num, queueMessage: true, currentStyle);
		}
	}

	public void displayMessageEventTrigger(string msg)
	{
		displayMessage(msg, 1f);
	}

	public void DisplayMessageWithKey(string key, string argumentToFormat0 = "", float messageDuration = 2f)
	{
		string key2 = LoadMessageStrings.GetKey(key);
		// An empty result or the not-loaded text makes the raw key the message.
		if (key2 == "Error: Table not loaded yet!" || key2 == "")
		{
			key2 = key;
		}
		// Format runs only when an argument is given, so text with no argument never passes
		// through string.Format.
		if (argumentToFormat0 != "")
		{
			key2 = string.Format(key2, argumentToFormat0);
		}
		displayMessage(key2, messageDuration);
	}

	/// <summary>
	/// The colony's form, with a second argument to format into the text.
	/// </summary>
	public void DisplayMessageWithKey(string key, string argumentToFormat0, string argumentToFormat1, float messageDuration = 2f)
	{
		string text = LoadMessageStrings.GetKey(key);
		if (text == "Error: Table not loaded yet!" || text == "")
		{
			text = key;
		}
		// If either argument is non-empty, both are formatted in; a "{1}" in the text with only
		// the first argument given becomes empty.
		if (argumentToFormat0 != "" || argumentToFormat1 != "")
		{
			text = string.Format(text, argumentToFormat0, argumentToFormat1);
		}
		displayMessage(text, messageDuration);
	}

	public void DisplayMessageWithKeySmartFormat(string key, object argument, float messageDuration = 2f)
	{
		string text = LoadMessageStrings.GetKey(key);
		if (text == "Error: Table not loaded yet!" || text == "")
		{
			text = key;
		}
		// Smart.Format fills placeholders from the argument object, so "{count}" reads a member
		// named count.
		displayMessage(UnityEngine.Localization.SmartFormat.Smart.Format(text, argument), messageDuration);
	}

	/// <summary>
	/// For messages that have no translation: they are shown to English players only.
	/// </summary>
	public void DisplayMessageOnEnglishOnly(string message, string argumentToFormat0 = "", string argumentToFormat1 = "")
	{
		if (!Game.IsEnglish)
		{
			return;
		}
		if (argumentToFormat0 != "" || argumentToFormat1 != "")
		{
			message = string.Format(message, argumentToFormat0, argumentToFormat1);
		}
		displayMessage(message);
	}

	public void Close()
	{
		Hide();
	}

	public void displayMessageDirectly(string message, float messageDuration = 2f)
	{
		displayMessage(message, messageDuration);
	}

	public void SetLocalYPosition(float yPos)
	{
		base.transform.localPosition = new Vector3(0f, yPos, 0f);
	}

	public void Hide()
	{
		// A very large time on screen makes the next LateUpdate treat the message as expired, so
		// any queued message is shown at once and otherwise the panel is turned off.
		durationOnScreen = 9999f;
		canvasGroup.alpha = 0f;
	}

	public void displayMessage(string message, float messageDuration = 2f, bool queueMessage = false, string style = "")
	{
		// An empty message hides the current one instead of showing a blank panel.
		if (message == "")
		{
			Hide();
			return;
		}
		// Clears any offset set by SetLocalYPosition.
		base.transform.localPosition = Vector3.zero;
		// A queued message waits only while a message is on the panel; a message that is not
		// queued always replaces the current text and restarts its timer.
		if (!messagePanel.gameObject.activeSelf || !queueMessage)
		{
			messageText.text = message;
			durationOfMessage = messageDuration;
			messagePanel.gameObject.SetActive(value: true);
			canvasGroup.alpha = 1f;
			durationOnScreen = 0f;
			currentStyle = style;
			// Style "RED" uses the warlock colours and "BLUE" the guardian colours; any other
			// value restores the defaults.
			if (style == "RED")
			{
				setWarlockColor();
			}
			else if (style == "BLUE")
			{
				setGuardianColor();
			}
			else
			{
				setNormalColor();
			}
		}
		else if (queueMessage)
		{
			queuedMessages.Add(message);
			messageDurations.Add(messageDuration);
		}
	}
}
