/*
 * Pages through a tutorial, and each change shows only the current page object, wrapping at both
 * ends. It invokes onClose whenever the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CafeIntroTutorial : MonoBehaviour
{
	public delegate void OnClosePopup();
	public OnClosePopup onClose;
	public GameObject[] pages;
	public Button prevBtn;
	public Button nextBtn;

	int page;

	// Start is called before the first frame update
	void Start()
	{
		prevBtn.onClick.AddListener(PrevPage);
		nextBtn.onClick.AddListener(NextPage);
	}

	void PrevPage()
	{
		page--;
		if(page < 0)
		{
			// Going back from the first page wraps to the last; with 3 pages, page -1 becomes 2.
			page = pages.Length - 1;
		}

		UpdatePage();
	}

	void NextPage()
	{
		page++;
		if(page >= pages.Length)
		{
			page = 0;
		}

		UpdatePage();
	}

	void UpdatePage()
	{
		for(int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(i == page);
		}
	}
	
	void OnDisable()
	{
		onClose?.Invoke();
	}
}
