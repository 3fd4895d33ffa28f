/*
 * On enable, sizes the icon group to the number of owned companions, at most 46. It then gives
 * each icon the companion at the same index in the save list.
 */
using UnityEngine;

public class DisplayOwnedCompanions : MonoBehaviour
{
    public CompanionIcon[] icons;
    public Transform group;
    
    private void OnEnable()
    {
        var MAX = 46;
        Toolbox.SetChildCount(this.group, Mathf.Min(Game.current.companionSaveDatas.Count, MAX));
        this.icons = this.group.GetComponentsInChildren<CompanionIcon>();

        int i = 0;
        foreach (var icon in this.icons)
        {
            icon.SetCompanion(Game.current.companionSaveDatas[i].type);
            i++;
        }
    }
}
