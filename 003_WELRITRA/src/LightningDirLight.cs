/*
 * Flashes a light in short bursts while it rains. The object turns on and off with
 * DayNightManager's rain event, and each activation fades up to three random flashes and then
 * switches itself off, or is switched off by a timer.
 */
using System.Collections;
using UnityEngine;

public class LightningDirLight : MonoBehaviour
{
	[Header("Components")]
	public DayNightManager dayNightManager;

	public Light light;

	[Tooltip("How bright (light.intensity) the lightning should be. Min Max.")]
	public Vector2 lightIntensity = new Vector2(2f, 3f);

	[Tooltip("Duration in-between lightning flashes.")]
	public Vector2 flickerInterval = new Vector2(0.1f, 3f);

	[Tooltip("How long the lightning should take to disappear at maximum intensity (eg 0.5 seconds from max intensity to zero intensity)")]
	public float lightFadeOutDuration = 0.5f;

	[Tooltip("After this duration of being activated, set the object to inactive")]
	public float maxActiveDuration = 10f;

	private int maxTimesToFlash = 3;

	private int timesFlashed;

	private float elapsed;

	private float interval;

	private void Reset()
	{
		dayNightManager = GetComponentInParent<DayNightManager>();
		light = GetComponent<Light>();
	}

	private void Start()
	{
		// Start runs once, so the subscription persists. Each re-enable goes through OnEnable.
		dayNightManager.onRainStartedOrStopped += delegate(bool isRaining)
		{
			base.gameObject.SetActive(isRaining);
		};
		base.gameObject.SetActive(dayNightManager.isRaining);
	}

	private void OnEnable()
	{
		// Each activation restarts the flash count and the timeout.
		timesFlashed = 0;
		StartCoroutine(DeactivateCR());
	}

	private IEnumerator DeactivateCR()
	{
		yield return new WaitForSeconds(maxActiveDuration);
		gameObject.SetActive(value: false);
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		// The first flash after an activation comes once the interval left from before runs out;
		// on first use the interval is 0, so it flashes immediately.
		if (elapsed >= interval)
		{
			elapsed = 0f;
			interval = UnityEngine.Random.Range(flickerInterval.x, flickerInterval.y);
			light.intensity = UnityEngine.Random.Range(lightIntensity.x, lightIntensity.y);
			timesFlashed++;
			if (timesFlashed >= maxTimesToFlash)
			{
				base.gameObject.SetActive(value: false);
			}
		}
		if (light.intensity > 0f)
		{
			// The fade rate is the maximum intensity over the fade duration. With 3 and 0.5 s, the
			// light loses 6 per second, so the brightest flash fades in half a second.
			light.intensity -= Time.deltaTime * lightIntensity.y / lightFadeOutDuration;
		}
	}
}
