/*
 * Creates the priorities panel from the prefab under this object on the first Open and reuses it
 * afterwards; isPanelOpen stays false until then.
 */
using UnityEngine;

public class SettlerPrioritiesContainer : MonoBehaviour {
    public SettlerPriorities settlerPrioritiesPrefab;
    public SettlerPriorities settlerPriorities;

    public bool isPanelOpen {
        get {
            return settlerPriorities != null && settlerPriorities.isOpen;
        }
    }

    public void Open(bool centralize) {
        if (settlerPriorities == null) {
            settlerPriorities = Instantiate(settlerPrioritiesPrefab, transform);
        }
        settlerPriorities.Open(centralize);
    }
}
