/*
 * Shows a paged "what's new" panel to players whose save comes from an older version. Awake
 * decides whether to spawn it. SpawnPanel instantiates the prefab under the object named
 * "Canvas~", wires the previous, next and patch-notes buttons it finds by name, and opens on the
 * last page. NextPage and PreviousPage wrap around, and SetPage activates only the page whose
 * child index matches.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class NewUpdatePanel : MonoBehaviour
{
	public GameObject prefab;
	[Tooltip("To show this popup on v0.42, enter '42'. For 1.0, add 100 (eg to show the panel on v1.0.0, this should have value of '100'")]
	public int version = 42;
	public bool onlyShowOnPaidVersion = false;

	Transform pages;
	int currentPage;

	public static NewUpdatePanel instance;
	void Awake()
	{
		instance = this;

		// Only show on previous save and previous version
		if (Game.current.summedVersion > 0 && Game.current.summedVersion < version)
		{
			if (onlyShowOnPaidVersion && (Game.isFreeVers || Main.instance.gameData.isSteamDemo)) return;
			else
			{
				SpawnPanel();
			}
		}
	}

    public bool IsOpen
    {
        get
        {
            return uiObject != null && uiObject.activeSelf;
        }
    }
    GameObject uiObject = null;


    [Button]
	void SpawnPanel()
	{
		uiObject = Object.Instantiate(prefab, GameObject.Find("Canvas~").transform);
		pages = uiObject.transform.Find("Pages*");
		uiObject.transform.Find("PrevBtn*").GetComponent<Button>().onClick.AddListener(PreviousPage);
		uiObject.transform.Find("NextBtn*").GetComponent<Button>().onClick.AddListener(NextPage);
        uiObject.transform.Find("UpdateNotesBtn*").GetComponent<Button>().onClick.AddListener(() =>
        {
            Toolbox.instance.menuPanelContainer.ShowPatchNotesTab();
            ClosePanel();
        });

        // Opens on the last child of the Pages object rather than the first.
        SetPage(pages.childCount - 1);
	}

    public void ClosePanel()
    {
        // Requires SpawnPanel to have run, since uiObject is null until then.
        this.uiObject.SetActive(false);
    }

	void NextPage()
	{
		currentPage++;

		// Example with three pages: next from page 2 goes to 0, and previous from page 0 goes to
		// 2.
		if (currentPage >= pages.childCount)
		{
			currentPage = 0;
		}

		SetPage(currentPage);
	}

	void PreviousPage()
	{
		currentPage--;

		if (currentPage < 0)
		{
			currentPage = pages.childCount - 1;
		}

		SetPage(currentPage);
	}

	void SetPage(int currentPage)
	{
		this.currentPage = currentPage;
		int i = 0;
		foreach (Transform t in pages)
		{
			// Pages are matched by their position among Pages' children, so reordering the
			// children reorders the pages.
			t.gameObject.SetActive(i == currentPage);
			i++;
		}
	}
}
