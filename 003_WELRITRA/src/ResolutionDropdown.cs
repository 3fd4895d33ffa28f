/*
 * Fills a dropdown with the screen's supported resolutions. It keeps only landscape sizes and
 * removes repeated width-height pairs, which Screen.resolutions can list once per refresh rate.
 * filteredResolutions stays in the same order as the dropdown options, so a selected index maps
 * back to its Resolution.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class ResolutionDropdown : MonoBehaviour
{
    public TMP_Dropdown dropdown;
    
    Resolution[] resolutions;

    [HideInInspector]
    public List<Resolution> filteredResolutions;

    void Reset()
    {
        dropdown = GetComponent<TMP_Dropdown>();
    }

    public void Initialize()
    {
        resolutions = Screen.resolutions;
        filteredResolutions = new List<Resolution>();

        // Clears the options first, so calling this again rebuilds the list instead of appending
        // to it.
        dropdown.ClearOptions();
        for (int i = 0; i < resolutions.Length; i++)
        {
            bool isTaken = false;
            // Square and portrait entries are skipped entirely.
            if (resolutions[i].width > resolutions[i].height)
            {
                // This linear search keeps the first entry for each size, along with whatever
                // refresh rate that entry had.
                for (int j = 0; j < filteredResolutions.Count; j++)
                {
                    if (resolutions[i].width == filteredResolutions[j].width)
                    {
                        if (resolutions[i].height == filteredResolutions[j].height)
                        {
                            isTaken = true;
                            break;
                        }
                    }
                }
                if (!isTaken)
                {
                    filteredResolutions.Add(resolutions[i]);
                }
            }
        }

        List<string> options = new List<string>();
        for (int i = 0; i < filteredResolutions.Count; i++)
        {
            // Each label is "width"x"height", for example "1920x1080".
            options.Add(filteredResolutions[i].width + "x" + filteredResolutions[i].height);
        }

        dropdown.AddOptions(options);
    }
}
