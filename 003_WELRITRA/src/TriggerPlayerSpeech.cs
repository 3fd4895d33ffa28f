/*
 * Has the player speak one localized line, once per save. The object's name, through
 * Toolbox.getIndex, picks a slot in Game.current.hasCharacterSpoken, and the trigger is destroyed
 * once that slot is set.
 */
using UnityEngine;
using UnityEngine.Localization.Tables;

public class TriggerPlayerSpeech : MonoBehaviour
{
	[Tooltip("If -1, uses the default speechDuration value in SpeakManager")]
	public float speechDuration = -1f;

	int index;
	public UnityEngine.Localization.LocalizedString messageReference;
	public string msg => messageReference.GetLocalizedString();
	
	private void Reset()
	{
		// Table Key goes here
		messageReference.SetReference("JournalTable", string.Format("playerSpeech_{0:D3}", Toolbox.getIndex(name)));
	}

	void Start()
	{
		index = Toolbox.getIndex(name);
		if (Game.current.hasCharacterSpoken[index])
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !Game.current.hasCharacterSpoken[index])
		{
			Game.current.hasCharacterSpoken[index] = true;
			Toolbox.instance.player.character.speaker.speak(msg, speechDuration);
			Destroy(gameObject);
		}
	}
}
