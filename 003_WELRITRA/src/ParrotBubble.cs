/*
 * Each frame shows a question emote while the bird is first spawning and a food emote while it
 * waits for food, with a different icon for parrots than for other types; otherwise it hides an
 * open bubble.
 */
using UnityEngine;

public class ParrotBubble : MonoBehaviour {

	Parrot parrot;

	public ChatBubble chatBubble;

	void Awake ()
	{
		parrot = GetComponent<Parrot>();
	}

	void Update ()
	{
		if(parrot.ai.state == ParrotState.InitialSpawn)
		{
			chatBubble.emoteLocalPermanently((int)EmoticonType.Question);
		}
		else if(parrot.ai.state ==  ParrotState.Waiting_For_Food)
		{
			chatBubble.emoteLocalPermanently(parrot.characterType == CharacterType.Parrot ? (int)EmoticonType.Food : (int)EmoticonType.Clam_Food);
		}
		else
		{
			if (chatBubble.isOpen)
			{
				chatBubble.HideBubble();
			}
		}
	}
}
