/*
 * Builds up a banner scene over time. Start hides every bridge, building, person and the logo.
 * Three concurrent coroutines then reveal each group one by one, each with its own start delay and
 * interval, and the logo appears after a separate Invoke delay. The reveal order comes from the
 * lists, which the editor-time Reset fills and SortByDistance orders.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class BannerScene : MonoBehaviour
{
    public List<GameObject> bridges = new List<GameObject>(); 
    public List<GameObject> buildings = new List<GameObject>(); 
    public Transform peopleGroup;
    public float delayBeforeFadingInLogo = 3f;

    public GameObject logo;

    /// <summary>
    /// In the editor, Reset walks grandchildren: names containing "Bridge" go to bridges, and
    /// everything else goes to buildings.
    /// </summary>
    void Reset() {
        //groups buildings and bridges
        foreach (Transform parentT in transform) {
            foreach(Transform childT in parentT) {
                if (childT.name.Contains("Bridge")) {
                    bridges.Add(childT.gameObject);
                }
                else {
                    buildings.Add(childT.gameObject);
                }
            }
        }

        SortByDistance();
    }

    void Start()
    {
        //hide all foreground stuff by default
        foreach (GameObject x in bridges) {
            x.SetActive(false);
        }

        foreach (GameObject x in buildings) {
            x.SetActive(false);
        }

        foreach (Transform x in peopleGroup) {
            x.gameObject.SetActive(false);
        }

        logo.SetActive(false);

        //animate when bridges appear
        StartCoroutine(MakeBridgesAppearCR());
        // The timelines overlap. Bridges appear every 0.1 s from the start, buildings every 0.2 s
        // after 0.5 s, and people every 0.5 s after 1 s.
        StartCoroutine(MakeBuildingsAppearCR());
        StartCoroutine(MakePeopleAppearCR());
        // The logo timing is independent of the coroutines, so it can show before every item is
        // revealed.
        Invoke(nameof(FadeInLogo), delayBeforeFadingInLogo);
    }

    /// <summary>
    /// This only activates the logo; any fading would come from the logo object itself.
    /// </summary>
    void FadeInLogo() {
        logo.SetActive(true);
    }

    IEnumerator MakeBridgesAppearCR()
    {
        int buildingsShown = 0;
        while (buildingsShown < bridges.Count)
        {
            bridges[buildingsShown].SetActive(true);
            buildingsShown++;

            yield return new WaitForSeconds(.1f); // delay
        }
    }

    IEnumerator MakeBuildingsAppearCR()
    {
        yield return new WaitForSeconds(.5f); // wait before fading in buildings
        int buildingsShown = 0;
        while (buildingsShown < buildings.Count)
        {
            buildings[buildingsShown].SetActive(true);
            buildingsShown++;

            yield return new WaitForSeconds(.2f); // delay
        }
    }

    IEnumerator MakePeopleAppearCR()
    {
        yield return new WaitForSeconds(1f); // wait before fading in people
        int peopleShown = 0;
        // People are revealed in hierarchy order, not sorted by distance.
        while (peopleShown < peopleGroup.childCount)
        {
            peopleGroup.GetChild(peopleShown).gameObject.SetActive(true);
            peopleShown++;

            yield return new WaitForSeconds(.5f); // delay
        }
    }

    /// <summary>
    /// NaughtyAttributes' Button lets this be run from the inspector. Ordering by absolute world x
    /// reveals items nearest x = 0 first, spreading outward. For example, x values -3, 1, 5 become
    /// 1, -3, 5.
    /// </summary>
    [Button]
    void SortByDistance() {
        bridges = bridges.OrderBy(b => Mathf.Abs(b.transform.position.x)).ToList();
        buildings = buildings.OrderBy(b => Mathf.Abs(b.transform.position.x)).ToList();
    }
}
