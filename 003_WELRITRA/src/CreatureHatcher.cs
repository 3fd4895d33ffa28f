/*
 * Shows each creature type's hatch chance as a percentage for the egg rarity last clicked.
 * GetProbabilities gives each of ten types weight 10 except index 7, which gets twice the rarity,
 * and can rescale the weights to sum to 100.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CreatureHatcher : MonoBehaviour
{
	private void Start()
	{
		this.chanceTexts = this.chanceTextGroup.GetComponentsInChildren<TMP_Text>();
		int index = 0;
		foreach (Button button in this.eggButtons)
		{
			// Copying the loop counter gives each listener its own index instead of the final
			// value.
			int buttonIndex = index;
			button.onClick.AddListener(delegate()
			{
				this.ClickedEggBtn(buttonIndex);
			});
			index++;
		}
	}

	private void ClickedEggBtn(int rarity)
	{
		this.selectedRarity = rarity;
		this.UpdateChancesText();
	}

	public void UpdateChancesText()
	{
		float[] probabilities = CreatureHatcher.GetProbabilities(this.selectedRarity, true);
		for (int i = 0; i < probabilities.Length; i++)
		{
			// Text i is paired with CreatureType i, so chanceTexts needs at least ten entries.
			this.chanceTexts[i].text = LoadSkillStrings.GetCreatureTypeString((CreatureType)i) + ": " + Game.ConvertToString(probabilities[i], true, false) + "%";
		}
	}

	public static float[] GetProbabilities(int eggRarity, bool needToAddUpToHundredPercentExactly = false)
	{
		float[] chances = new float[10];
		for (int i = 0; i < chances.Length; i++)
		{
			chances[i] = 10f;
		}
		// For rarity 3 the weights total 96, so each type shows 10.42% and index 7 shows 6.25%.
		// Rarity 0 gives index 7 no chance.
		chances[7] = 2 * eggRarity;
		if (needToAddUpToHundredPercentExactly)
		{
			float total = 0f;
			for (int j = 0; j < chances.Length; j++)
			{
				total += chances[j];
			}
			for (int k = 0; k < chances.Length; k++)
			{
				chances[k] *= 100f / total;
			}
		}
		return chances;
	}

	public Transform chanceTextGroup;

	public TMP_Text[] chanceTexts;

	public Button[] eggButtons;

	private int selectedRarity;

	public const int SUPER_CREATURE_CHANCE = 5;
}
