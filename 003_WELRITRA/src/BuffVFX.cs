/*
 * Turns buff visual effects on and off through a static instance set in Awake. OnCast activates
 * the effect object for a cast skill, and OnBuffEnd deactivates the matching object when that buff
 * type ends; skills and buffs are matched case by case, so an effect is only both shown and hidden
 * when both methods list it. The Tough_Skin shield also restarts its force field and runs a
 * coroutine that holds the field's opacity at 1 for three seconds, then lerps it down to 0.05 over
 * three more. OnDestroy resets a mask progress property on the shield material.
 */
using System.Collections;
using UnityEngine;

public class BuffVFX : MonoBehaviour
{
    /// <summary>
    /// Points at the last BuffVFX whose Awake ran; other code reaches the effects through it.
    /// </summary>
    public static BuffVFX instance;
    public ForceFieldController forceField;
    public GameObject rainbow;
    public GameObject regen;
    public GameObject fairy;
    public GameObject resurrect;
    public GameObject dragonChomp;
    public GameObject blindingFury;
    public GameObject unicornPowerCastFx;
    public GameObject rain;
    public GameObject heal;
    public Material shieldMat;

    void Awake()
    {
        instance = this;
    }

    public void OnCast(Perk perk)
    {
        if (perk.id == SkillId.Unicorn_Power)
        {
            rainbow.SetActive(true);
        }
        else if (perk.id == SkillId.Tough_Skin)
        {
            // Deactivating first means a repeat cast toggles the force field off and on again
            // instead of leaving an already active object untouched.
            forceField.gameObject.SetActive(false);
            forceField.gameObject.SetActive(true);
            StartFadeOutShield();
        }
        else if (perk.id == SkillId.Dolphin_Blessing)
        {
            regen.SetActive(true);
        }
        else if (perk.id == SkillId.Horn_Of_The_Abyss)
        {
            fairy.SetActive(true);
        }
        else if (perk.id == SkillId.Rain_Dance)
        {
            rain.SetActive(true);
        }
    }

    public void OnBuffEnd(BuffType buffType)
    {
        if (buffType == BuffType.Unicorn_Power)
        {
            rainbow.SetActive(false);
        }
        else if (buffType == BuffType.Tough_Skin)
        {
            forceField.gameObject.SetActive(false);
        }
        else if (buffType == BuffType.Dolphin_Blessing)
        {
            regen.SetActive(false);
        }
        else if (buffType == BuffType.Horn_Of_The_Abyss)
        {
            fairy.SetActive(false);
        }
        else if (buffType == BuffType.Rain_Dance)
        {
            rain.SetActive(false);
        }
    }

    public void StartFadeOutShield()
    {
        if (forceField != null)
        {
            // Stops any fade already running so two fades never write the opacity at once; this
            // also stops every other coroutine on this component.
            StopAllCoroutines();
            StartCoroutine(FadeOutCoroutine());
        }
    }

    private IEnumerator FadeOutCoroutine()
    {
        // Ensure initial opacity is 1
        Material[] mats = forceField.materialLayers;
        foreach (Material mat in mats)
        {
            if (mat != null && mat.HasProperty("_OpacityPower"))
            {
                mat.SetFloat("_OpacityPower", 1f);
            }
        }

        // Timer for 3 seconds
        float delayBeforeFade = 3f;
        yield return new WaitForSeconds(delayBeforeFade);

        // Fade-out properties
        float fadeOutDuration = 3f;
        float elapsed = 0f;
        float startAlpha = 1f;
        float endAlpha = 0.05f;

        while (elapsed < fadeOutDuration)
        {
            // t runs from 0 toward 1; at 1.5 s elapsed, t is 0.5 and opacity is 1 + (0.05 - 1) *
            // 0.5 = 0.525.
            float t = elapsed / fadeOutDuration;
            float currentAlpha = Mathf.Lerp(startAlpha, endAlpha, t);

            foreach (Material mat in mats)
            {
                if (mat != null && mat.HasProperty("_OpacityPower"))
                {
                    mat.SetFloat("_OpacityPower", currentAlpha);
                }
            }

            // Elapsed grows after each write, so the last pass of the loop sets a value slightly
            // above endAlpha.
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Ensure final opacity is exactly endAlpha
        foreach (Material mat in mats)
        {
            if (mat != null && mat.HasProperty("_OpacityPower"))
            {
                mat.SetFloat("_OpacityPower", endAlpha);
            }
        }
    }


    private void OnDestroy()
    {
        shieldMat.SetFloat("_MaskAppearProgress", -1);
    }
}
