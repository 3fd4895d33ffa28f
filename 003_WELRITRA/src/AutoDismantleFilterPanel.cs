/*
 * Gathers the child equipment filter toggles on Awake. ApplyChanges then rebuilds the global
 * exclusion list from scratch, excluding every type whose toggle is off, and fires the
 * filters-changed callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoDismantleFilterPanel : MonoBehaviour
{
    public EquipFilterToggle[] filters;

    private void Awake()
    {
        filters = GetComponentsInChildren<EquipFilterToggle>();
    }

    public void ApplyChanges()
    {
        Game.current.autoDismantleExclusions.Clear();
        foreach(var f in filters)
        {
            if(!f.toggle.isOn)
            {
                Game.current.autoDismantleExclusions.Add(f.equipType);
            }
        }
        EquipManager.instance.onFiltersChanged?.Invoke();
    }
}
