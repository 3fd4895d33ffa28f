/*
 * UseWhip plays a sound, an emote and an effect. It then lowers the happiness of every human
 * character within 3 units of the player, marks each one as whipped, and shows how many were hit.
 */
using System;

using UnityEngine;

public class Whip : MonoBehaviour {
	public const float WHIPPED_MOVE_SPEED = 2.2f;

	public static void UseWhip() {
		AudioPlayer.PlaySound(11);
		Game.current.timesUsedWhip++;
		float whipRadius = 3f;
		float whipDuration = 300f;
		float emoteDuration = 6f;
		int whippedCount = 0;
		Toolbox.instance.player.character.chatBubble.emoteToAll(19,
			emoteDuration);
		ObjectPool.createObject("WhipEffect", null,
			Toolbox.instance.player.transform.position + new Vector3(0f, 0.2f, 0f));
		foreach (Character character in CharacterManager.instance.characters) {
			if (!character.isHuman || !Toolbox.checkIfNearby(character.transform.position,
				Toolbox.instance.player.transform.position, whipRadius)) {
				continue;
			}

			// Loss scales with durationWhipped: a character at 0 loses 5, one at 150 loses 2.5,
			// and one at 300 loses nothing. Happiness is then kept at zero or above.
			float happinessLoss = 5f * (whipDuration - character.durationWhipped) / whipDuration;
			character.happiness -= happinessLoss;
			if (character.happiness < 0f) {
				character.happiness = 0f;
			}

			// Each whipped character is set to the full 300, and a random emote 20 to 22 plays on
			// each.
			character.durationWhipped = whipDuration;
			character.chatBubble.emoteToAll(UnityEngine.Random.Range(20, 23), emoteDuration);
			whippedCount++;
			Game.current.charactersWhipped++;
		}

		if (whippedCount == 0) {
			MessageScript.instance.DisplayMessageWithKey("Whipped0settlers", "", "", 2f);
		}
		else {
			MessageScript.instance.DisplayMessageWithKeySmartFormat("WhippedXsettlers", whippedCount, 2f);
		}
	}
}
