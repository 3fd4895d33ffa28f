/*
 * Each time it is enabled, shows the pelican only if the Pelican_Pouch skill has at least one
 * level.
 */
using UnityEngine;

public class UnderwaterEnvironment : MonoBehaviour
{
    public GameObject pelican;

    private void OnEnable()
    {
        pelican.SetActive(Perks.instance.GetSkillLevel(SkillId.Pelican_Pouch) > 0);
    }
}
