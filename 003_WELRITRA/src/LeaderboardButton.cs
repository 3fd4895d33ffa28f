/*
 * Toggles a leaderboard. The first click instantiates the prefab under the parent Canvas and opens
 * it. Later clicks reuse that instance, hiding it when it is open and reopening it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButton : MonoBehaviour
{
    public GameObject leaderboardPrefab;
    Canvas parentCanvas;
    Leaderboard leaderboardInScene;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        if(leaderboardInScene == null)
        {
            // The canvas is looked up only once and cached for later clicks.
            if(parentCanvas == null)
                parentCanvas = GetComponentInParent<Canvas>();
            GameObject newLeaderboard = Instantiate(leaderboardPrefab, parentCanvas.transform);
            leaderboardInScene = newLeaderboard.GetComponent<Leaderboard>();
            leaderboardInScene.Open();
        } else if(leaderboardInScene.isOpen)
        {
            leaderboardInScene.gameObject.SetActive(false);
        }
        else
        {
            leaderboardInScene.Open();
        }
    }
}
