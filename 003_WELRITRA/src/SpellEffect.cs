/*
 * A self-expiring particle effect. On its first enable it records the particle systems' original
 * start colours. On every enable it waits for the first system's main duration, then either
 * returns to ObjectPool or destroys itself. SetColor tints every system with a skill's colour.
 * Pooled instances get their recorded colours back before returning, so the next reuse starts
 * untinted.
 */
using System.Collections;
using UnityEngine;

public class SpellEffect : MonoBehaviour
{
    public ParticleSystem[] particleSystems;

    [Tooltip("Tick this if this prefab is in ObjectPool.prefab to get better instantiation performance")]
    public bool poolInsteadOfDestroy;

    private bool hasSetDefaultColorsArray = false;
    /// <summary>
    /// One entry per particle system, in the same order as particleSystems.
    /// </summary>
    private ParticleSystem.MinMaxGradient[] defaultColors;

    private void Reset() {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
        // Captured only on the first enable, so tints applied later by SetColor are never recorded
        // as defaults.
        SetDefaultColorsForTheFirstTime();
        StartCoroutine(DestroyOrPoolAfterDuration());
    }

    IEnumerator DestroyOrPoolAfterDuration() {
        // The lifetime comes from the first particle system only; the other systems' durations do
        // not affect when the effect ends.
        yield return new WaitForSeconds(particleSystems[0].main.duration);
        if (poolInsteadOfDestroy) {
            ResetToDefaultColor();
            ObjectPool.instance.PoolObject(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }

    public void SetColor(WizardSkill skill) {
        foreach (var PS in particleSystems) {
            // main is a struct-like module handle, and writing through this local copy still
            // changes the particle system.
            var PSMain = PS.main;
            PSMain.startColor = skill.color;
        }
    }

    void SetDefaultColorsForTheFirstTime() {
        if (!hasSetDefaultColorsArray) {
            defaultColors = new ParticleSystem.MinMaxGradient[particleSystems.Length];
            for (int i = 0; i < particleSystems.Length; i++) {
                var PSMain = particleSystems[i].main;
                defaultColors[i] = PSMain.startColor;
            }
            hasSetDefaultColorsArray = true;
        }
    }

    void ResetToDefaultColor() {
        for (int i = 0; i < particleSystems.Length; i++) {
            var PSMain = particleSystems[i].main;
            PSMain.startColor = defaultColors[i];
        }
    }
}
