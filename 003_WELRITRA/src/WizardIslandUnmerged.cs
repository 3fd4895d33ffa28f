/*
 * Editor tooling that collects hidden objects under this transform into lists, toggles them as
 * groups, and can shrink every particle system beneath it. Scanning moves the inactive state onto
 * a grouped object and reactivates that object's direct children, so toggling the group alone
 * decides whether they show.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script exists only because the child objects have already been added to the level.
/// A button reads from all children of 'this' assigning objects into a 'group' list.
/// </summary>
public class WizardIslandUnmerged : MonoBehaviour
{
    public List<GameObject> group1;
    public List<GameObject> group2;
    public List<GameObject> group3;
    public bool isActive;

    private List<GameObject> currentGroup => group2;


    void Start()
    {
    }

    [Button]
    void AddDeactivatedObjs()
    {
        AddDeactivatedObjectsInside(transform);
    }

    /// <summary>
    /// Recursive scan. An inactive child is grouped, unless the scanned parent is named EButton. An
    /// active child whose direct children are all inactive, for example 3 of 3, is grouped and
    /// deactivated instead. Otherwise the scan descends. A childless active child gives 0 == 0 but
    /// fails childCount &gt; 0, so it recurses into nothing.
    /// </summary>
    void AddDeactivatedObjectsInside(Transform g)
    {
        foreach (Transform child in g)
        {
            if (!child.gameObject.activeSelf && g.name != "EButton")
            {
                AddToGroup(child.gameObject);
                foreach(Transform child2 in child)
                {
                    child2.gameObject.SetActive(true);
                }
            }
            else
            {
                int countDeactivated = 0;
                foreach (Transform child2 in child)
                {
                    if (!child2.gameObject.activeSelf)
                    {
                        countDeactivated++;
                    }
                }
                if(countDeactivated == child.childCount && child.childCount > 0)
                {
                    AddToGroup(child.gameObject);
                    child.gameObject.SetActive(false);
                    Debug.Log(child.gameObject.name + " has inactive children", child.gameObject);
                    foreach(Transform child2 in child)
                    {
                        child2.gameObject.SetActive(true);
                    }
                }
                else
                {
                    AddDeactivatedObjectsInside(child);
                }
            }
        }
    }

    void AddToGroup(GameObject g)
    {
        // An object already in any list is skipped; new ones always land in group2 through
        // currentGroup.
        if (group1.Contains(g)) return;
        if (group2.Contains(g)) return;
        if (group3.Contains(g)) return;
        currentGroup.Add(g);
    }

    [Button]
    void ToggleGroup1()
    {
        // Group 1 shares one flag, so every member gets the same state; groups 2 and 3 flip each
        // object on its own.
        isActive = !isActive;
        foreach (var g in group1)
        {
            g.SetActive(isActive);
        }
    }

    [Button]
    void ToggleGroup2()
    {
        foreach (var g in group2)
        {
            g.SetActive(!g.activeSelf);
        }
    }

    [Button]
    void ToggleGroup3()
    {
        foreach (var g in group3)
        {
            g.SetActive(!g.activeSelf);
        }
    }

    [Button]
    void ScaleChildrenParticleSystems()
    {
        var particleSystems = GetComponentsInChildren<ParticleSystem>(true);
        foreach (var ps in particleSystems)
        {
            // Each press multiplies again: 1 becomes 0.35, then 0.1225.
            ps.transform.localScale *= 0.35f;
        }
    }
}
