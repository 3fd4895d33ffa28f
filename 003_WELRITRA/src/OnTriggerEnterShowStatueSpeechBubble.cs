/*
 * Makes a character who passes the statue say a line, chosen at random from five happy or five
 * angry lines by whether average happiness is at least 70. The player's save name fills the
 * {playerName} placeholder.
 */
using UnityEngine;

public class OnTriggerEnterShowStatueSpeechBubble : MonoBehaviour
{
	[SerializeField] float cooldown = 30f;
    /// <summary>
    /// Stores the Time.time of the last line. It starts at 0, so the first line can come only once
    /// Time.time reaches 30 seconds.
    /// </summary>
    private float timeSinceLastSettlerSpoke;

	private void OnTriggerEnter(Collider other)
	{
		// One cooldown is shared by all characters passing this trigger.
		if(Time.time - cooldown >= timeSinceLastSettlerSpoke && other.CompareTag("Character"))
		{
			Character c = other.GetComponent<Character>();
			if (c.speaker != null && c.canWorshipPlayerStatues == true)
			{
				if (Game.current.avgHappiness >= 70f)
				{
					c.speaker.speak(LoadMessageStrings.GetKey("speaker_passedByPlayerStatueHappy_" + Random.Range(0, 5)).Replace("{playerName}", Game.current.savefileName), -1);
				}
				else
				{
					c.speaker.speak(LoadMessageStrings.GetKey("speaker_passedByPlayerStatueAngry_" + Random.Range(0, 5)).Replace("{playerName}", Game.current.savefileName), -1);
				}
				// The timestamp updates only when a line was actually spoken.
				timeSinceLastSettlerSpoke = Time.time;
			}
		}
	}
}
