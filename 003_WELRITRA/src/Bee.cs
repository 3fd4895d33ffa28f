/*
 * Moves this object onto the current enemy, slightly above it, each time the enemy spawner raises
 * its spawn event, then eases it back to the spot it held at Start. Start records that home
 * position and subscribes to the event. OnDestroy unsubscribes so the spawner stops calling a
 * destroyed object. A new spawn stops any running sting, so only one coroutine moves the transform
 * at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bee : MonoBehaviour
{
    private Vector3 originalPos;
    private float totalDuration = 0.5f;
    private Vector3 enemyOffset = new Vector3(0f, 0.3f, 0f);

    private void Start()
    {
        originalPos = transform.position;
        
        // Subscribe to enemy spawn event
        if(Toolbox.instance != null && Toolbox.instance.enemySpawner != null)
        {
            Toolbox.instance.enemySpawner.onSpawnEnemy += PlayStingAnimation;
        }
    }

    private void OnDestroy()
    {
        if(Toolbox.instance != null && Toolbox.instance.enemySpawner != null)
        {
            Toolbox.instance.enemySpawner.onSpawnEnemy -= PlayStingAnimation;
        }
    }

    private void PlayStingAnimation()
    {
        // Inactive or disabled objects cannot start coroutines, so spawns are ignored then.
        if (!isActiveAndEnabled) return;
        
        // Stop any existing sting coroutine
        if(stingCR != null)
        {
            StopCoroutine(stingCR);
        }
        
        stingCR = StartCoroutine(StingCR());
    }

    private Coroutine stingCR;

    private IEnumerator StingCR()
    {
        // With no enemy instance the target is home, so the sting holds still before returning.
        Vector3 target = originalPos;
        if (Singleton<Enemy>.instance != null)
        {
            target = Singleton<Enemy>.instance.transform.position + enemyOffset;
        }
        
        transform.position = target;
        yield return new WaitForSeconds(0.05f);
        // Eases back over totalDuration; easeOutCubic covers most of the distance early, e.g. a =
        // 0.5 gives 1 - 0.125 = 0.875 of the way.
        yield return LerpOverTime(target, originalPos, totalDuration, easeOutCubic);
        
        transform.position = originalPos;
        stingCR = null;
    }

    private IEnumerator LerpOverTime(Vector3 from, Vector3 to, float duration, System.Func<float, float> ease)
    {
        float t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            // Clamping puts the final frame, where t overshoots duration, exactly on the
            // destination.
            float a = Mathf.Clamp01(t / duration);
            transform.position = Vector3.LerpUnclamped(from, to, ease(a));
            yield return null;
        }
    }

    private float easeOutCubic(float x)
    {
        return 1f - Mathf.Pow(1f - x, 3f);
    }

    private float easeInCubic(float x)
    {
        return x * x * x;
    }
}
