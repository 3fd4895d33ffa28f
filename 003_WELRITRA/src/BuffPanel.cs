/*
 * Fills the potion panel with one cast icon per buff type and level, taking the types from
 * BuffManager.buffDatas in order.
 */
using UnityEngine;

public class BuffPanel : MonoBehaviour
{
    public BuffIcon[] buffIcons;
    public int buffLevels = 2; // How many lvls for each buff in BuffManager.buffDatas

    public bool isOpen => gameObject.activeSelf;

    public void Open()
    {
        gameObject.SetActive(true);
        if (buffIcons.Length == 0)
        {
            buffIcons = GetComponentsInChildren<BuffIcon>();
        }
        int i = 0;
        foreach (var buffIcon in buffIcons)
        {
            // With buffLevels 2, icon 3 gets level 2 of buffDatas[1].
            int level = i % buffLevels + 1;
            buffIcon.SetBuff(new Buff(BuffManager.instance.buffDatas[i / buffLevels].buffType, level));
            i++;
        }
    }
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
