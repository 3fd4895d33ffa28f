/*
 * Mirrors BuffManager.currentBuffs on screen. It asks Toolbox.SetChildCount for one child per
 * buff, refetches the icon array when its length differs from the buff count, and fills the icons
 * in list order.
 */
using UnityEngine;

public class BuffDisplay : MonoBehaviour
{
    public BuffManager buffManager;
    public BuffIcon[] buffIcons;

    public void UpdateIcons()
    {
        Toolbox.SetChildCount(transform, buffManager.currentBuffs.Count);
        if (buffIcons.Length != buffManager.currentBuffs.Count)
        {
            buffIcons = GetComponentsInChildren<BuffIcon>();
        }

        int i = 0;
        foreach (var buff in buffManager.currentBuffs)
        {
            if (i >= buffIcons.Length)
            {
                Debug.LogError("Not enough buff icons in scene. Duplicate more!");
                return;
            }
            buffIcons[i].icon.sprite = buff.icon;
            buffIcons[i].SetBuff(buff);
            i++;
        }
    }
}
