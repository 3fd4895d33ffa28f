/*
 * Makes the SpeakerSimple on a parent say one line, and only the first time a collider tagged
 * Player enters this trigger.
 */
using UnityEngine;

public class TriggerNPCSpeech : MonoBehaviour
{
	[Tooltip("If -1, uses the default speechDuration value in SpeakManager")]
	public float speechDuration = -1f;
	public UnityEngine.Localization.LocalizedString localizedMsg;
	public string msg = "I wish I had my own cabin!";

	SpeakerSimple speaker;
	bool hasSpoken;
	
	// Start is called before the first frame update
	void Start()
	{
		speaker = GetComponentInParent<SpeakerSimple>();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !hasSpoken)
		{
			hasSpoken = true;
			// Uses the plain msg when localization is off or localizedMsg has no entry set.
			if (!Game.useLocalization || localizedMsg.IsEmpty)
			{
				speaker.speak(msg, speechDuration);
			}
			else
			{
				speaker.speak(localizedMsg.GetLocalizedString(), speechDuration);
			}
		}
	}
}
