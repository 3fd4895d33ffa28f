/*
 * Runs a staged cafe tutorial through currTutorial. Closing the intro sets stage 1, and comfort
 * for one person advances to stage 2. Two food props advance to stage 3, after which both panels
 * are hidden every frame.
 */
using UnityEngine;
using TMPro;

public class CafeTutorial : MonoBehaviour
{
	public CafeIntroTutorial cafeIntroTutorial;

	public GameObject buildSomePropsPanel;
	public GameObject newCustomerPanel;
	public GameObject tutorialPanel;
	public TMP_Text tutorialText;

	[NaughtyAttributes.ReadOnly]
	public int currTutorial = 0;

	void Awake()
	{
		// Hooked in Awake so stage 1 starts as soon as the intro popup is disabled.
		cafeIntroTutorial.onClose += AskPlayerToBuildSomeProps;
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if(currTutorial == 1)
		{
			if(CafeManager.instance.comfort >= CafeManager.instance.comfortPerPerson)
			{
				currTutorial = 2;
				buildSomePropsPanel.SetActive(false);
			}
		}
		else if(currTutorial == 2)
		{
			newCustomerPanel.SetActive(true);

			if(PlaceObjects.instance.GetPropCount(FurnitureInteractionType.Food) >= 2)
			{
				currTutorial = 3;
			}
		}
		else if(currTutorial >= 3)
		{
			newCustomerPanel.SetActive(false);
			tutorialPanel.SetActive(false);
		}
	}

	void AskPlayerToBuildSomeProps()
	{
		currTutorial = 1;
		buildSomePropsPanel.SetActive(true);
	}
}
