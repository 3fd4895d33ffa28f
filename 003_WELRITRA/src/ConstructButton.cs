/*
 * Builds a one-off construction tied to slot index in Game.current.constructionsDone. On load, a
 * finished slot is replayed at once. Otherwise Start builds the cost label, wires the click and
 * hides the button. A successful purchase records the slot and runs Construct, which switches the
 * two object lists and hides the parent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConstructButton : MonoBehaviour
{
    public int index;
    public CostData[] costs;

    public GameObject[] objsToActivate;
    public GameObject[] objsToDeactivate;

    [Header("Components")]
    public Button button;
    public TextMeshProUGUI text;

    private void Reset()
    {
        text = GetComponentInChildren<TextMeshProUGUI>();
        button = GetComponent<Button>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaying Construct on load restores the built state without charging costs again.
        if (Game.current.constructionsDone[index]) // construction already built. don't spawn
        {
            Construct();
            return;
        }

        text.text = "";
        button.onClick.AddListener(TryToConstruct);
        foreach (CostData c in costs)
        {
            // Each cost adds one line, such as "5" followed by the item's sprite tag and a
            // newline.
            text.text += string.Format("{0} {1}\n", c.cost, Item.GetSprite(c.itemData.itemType));
        }

        // The button hides itself once setup is done; its label and listener stay in place for
        // when it is shown.
        gameObject.SetActive(false);
    }

    void TryToConstruct()
    {
        if (Inventory.instance.CheckIfEnoughItems(costs))
        {
            // The slot is flagged before the objects switch, so the save records the build.
            Game.current.constructionsDone[index] = true;
            Construct();
        }
    }

    void Construct()
    {
        foreach (GameObject g in objsToActivate)
        {
            g.SetActive(true);
        }

        foreach (GameObject g in objsToDeactivate)
        {
            g.SetActive(false);
        }

        // Hiding the parent also hides this button.
        transform.parent.gameObject.SetActive(false);
    }

    
}
