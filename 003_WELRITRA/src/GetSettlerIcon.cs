/*
 * Picks UI icon sprites for settlers. Typed characters use a per-type sprite or an array indexed
 * by skin or level. Humans are matched by appearance: mirror clones take the current portrait,
 * moon bunny costumes take a sprite by sex, and other rigs take the first active model child whose
 * name matches a sprite. Misses log an error and return null.
 */
using UnityEngine;

public class GetSettlerIcon : MonoBehaviour
{
	public Sprite humanSprite;

	public Sprite botSprite;

	public Sprite parrotSprite;

	public Sprite mouseSprite;

	public Sprite penguinSprite;

	public Sprite slugSprite;

	public Sprite[] kewiSprites;

	public Sprite[] seagullSprites;

	public Sprite[] clownfishSprites;

	public Sprite[] droneSprites;

	public Sprite[] sprites;

	public Sprite[] syntySprites;

	public Sprite moonBunnyMaleSprite;

	public Sprite moonBunnyFemaleSprite;

	public Sprite wispSprite;

	public Sprite GetSettlerAppearanceIcon(Character c)
	{
		if (c.isMirrorClone)
		{
			return TakePortrait.portraitSprite;
		}
		// Without a rig, only mirror clones get an icon; every other character falls through to
		// the error.
		if (c.rig != null)
		{
			if (c.rig.hasMoonBunnyCostume)
			{
				if (!c.isMale)
				{
					return moonBunnyFemaleSprite;
				}
				return moonBunnyMaleSprite;
			}
			if (c.rig.isPolyPerfectCharacter)
			{
				// Polyperfect children match sprites named after the child plus _Icon, while the
				// Synty children below must match the sprite name exactly.
				foreach (Transform item in c.rig.polyperfect)
				{
					if (!item.gameObject.activeSelf)
					{
						continue;
					}
					foreach (Sprite sprite in sprites)
					{
						if (sprite.name == item.name + "_Icon")
						{
							return sprite;
						}
					}
				}
			}
			else if (c.rig.isSyntyCharacter)
			{
				// The active avatar's model object is picked by using the currentAvatar enum value
				// as an index into characterObjs.
				foreach (Transform item2 in c.rig.characterObjs[(int)c.rig.currentAvatar].transform)
				{
					if (!item2.gameObject.activeSelf)
					{
						continue;
					}
					foreach (Sprite sprite2 in syntySprites)
					{
						if (sprite2.name == item2.name)
						{
							return sprite2;
						}
					}
				}
			}
		}
		Debug.LogError("GetSettlerIcon.cs: No icon found for character " + c.name);
		return null;
	}

	public Sprite GetCharacterIcon(Character e)
	{
		switch (e.characterType)
		{
		case CharacterType.Human:
			return GetSettlerAppearanceIcon(e);
		case CharacterType.Seagull:
			// Seagulls and clownfish both take their index from seagullSkin, Kewis take it from
			// kewiSkin and drones from their level.
			return GetCharacterTypeIcon(e.characterType, e.parrot.seagullSkin.currentSkin);
		case CharacterType.Clownfish:
			return GetCharacterTypeIcon(e.characterType, e.parrot.seagullSkin.currentSkin);
		case CharacterType.Kewi:
			return GetCharacterTypeIcon(e.characterType, e.parrot.kewiSkin.currentSkin);
		case CharacterType.Drone:
			return GetCharacterTypeIcon(e.characterType, e.parrot.level);
		default:
			return GetCharacterTypeIcon(e.characterType);
		}
	}

	public Sprite GetCharacterTypeIcon(CharacterType characterType, int arrayIndex = 0)
	{
		switch (characterType)
		{
		case CharacterType.Bot:
			return botSprite;
		case CharacterType.Parrot:
			return parrotSprite;
		case CharacterType.Bunny:
			return mouseSprite;
		case CharacterType.Human:
			return humanSprite;
		case CharacterType.Penguin:
			return penguinSprite;
		case CharacterType.Slug:
			return slugSprite;
		case CharacterType.Seagull:
			// Array-backed types need an arrayIndex inside that array's bounds; the default 0
			// picks the first sprite.
			return seagullSprites[arrayIndex];
		case CharacterType.Clownfish:
			return clownfishSprites[arrayIndex];
		case CharacterType.Drone:
			return droneSprites[arrayIndex];
		case CharacterType.Kewi:
			return kewiSprites[arrayIndex];
		case CharacterType.Wisp:
			return wispSprite;
		default:
			Debug.LogError("GetSettlerIcon.cs: No icon found for " + characterType);
			return null;
		}
	}
}
