/*
 * Switches the world into and out of snow. At each end of day, CheckIfCanSnow may start or stop
 * snowing; a coroutine then ramps snowAmount, and UpdateVisuals blends the wood and brown material
 * colours toward white and swaps cliff meshes at the halfway point. Update also reapplies visuals
 * when snowAmount is changed from outside.
 */
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class SnowManager : Singleton<SnowManager>
{
	public Material oakWoodMat;

	public Material brownMat;

	public MeshFilter[] islandMeshes;

	public Mesh cliffMeshGreen;

	public Mesh cliffMeshSnow;

	public ParticleSystem snowPS;

	public Color woodColor = new Color(152f, 98f, 62f, 255f);

	public Color brownColor = new Color(101f, 52f, 0f, 255f);

	public Color snowColor = new Color(178f, 178f, 178f, 255f);

	public float lerpDuration = 1f;

	[Range(0f, 1f)]
	[Tooltip("0 = fully brown, 1 = fully white snowing")]
	public float snowAmount;

	private float prevSnowAmount;

	public bool isSnowing { get; private set; }

	private void Start()
	{
		if (Sun.instance != null)
		{
			Sun.instance.onEndOfDay += CheckIfCanSnow;
		}
		CheckIfCanSnow();
	}

	private void CheckIfCanSnow()
	{
		// Snow starts on days divisible by 50 once more than 10 days are survived. It stops five
		// days after starting; for example, a spell starting on day 100 stops on day 105.
		if (Game.current.currentDay % 50 == 0)
		{
			if (!isSnowing && Game.current.daysSurvived > 10)
			{
				EnableSnow();
			}
		}
		else if (Game.current.dayStartedSnowing + 5 == Game.current.currentDay && isSnowing)
		{
			DisableSnow();
		}
	}

	private void Update()
	{
		// Catches snowAmount changed directly, such as from the inspector.
		if (prevSnowAmount != snowAmount)
		{
			prevSnowAmount = snowAmount;
			UpdateVisuals();
		}
	}

	[Button]
	public void EnableSnow()
	{
		if (!Game.current.snowEnabled)
		{
			return;
		}
		// The start day is recorded so CheckIfCanSnow knows when to stop.
		Game.current.dayStartedSnowing = Game.current.currentDay;
		// Stopping coroutines cancels any transition still running in the other direction.
		StopAllCoroutines();
		StartCoroutine(ChangeToSnowCR(isSnowing: true));
	}

	[Button]
	public void DisableSnow()
	{
		StopAllCoroutines();
		StartCoroutine(ChangeToSnowCR(isSnowing: false));
	}

	private void OnDestroy()
	{
		// Restores the material colours that UpdateVisuals and SetWoodColor changed.
		ResetToDefaultColors();
	}

	public void ResetToDefaultColors()
	{
		snowAmount = 0f;
		oakWoodMat.color = woodColor;
		brownMat.color = brownColor;
	}

	private IEnumerator ChangeToSnowCR(bool isSnowing)
	{
		this.isSnowing = isSnowing;
		snowPS.gameObject.SetActive(isSnowing);
		if (MusicPlayer.instance.isPlayingDefaultBGM || MusicPlayer.instance.getCurrentBGMindex() == 22)
		{
			Toolbox.instance.playDefaultMusic();
		}
		// Each frame moves snowAmount by deltaTime over lerpDuration until it reaches 1 or 0.
		while ((isSnowing && snowAmount < 1f) || (!isSnowing && snowAmount > 0f))
		{
			if (isSnowing)
			{
				snowAmount += Time.deltaTime / lerpDuration;
			}
			else
			{
				snowAmount -= Time.deltaTime / lerpDuration;
			}
			UpdateVisuals();
			yield return null;
		}
	}

	[Button]
	private void GetIslandMeshes()
	{
		// Run while the cliffs show cliffMeshGreen, since filters showing cliffMeshSnow are not
		// matched.
		MeshFilter[] array = UnityEngine.Object.FindObjectsOfType<MeshFilter>();
		List<MeshFilter> list = new List<MeshFilter>();
		foreach (MeshFilter meshFilter in array)
		{
			if (meshFilter.sharedMesh == cliffMeshGreen)
			{
				list.Add(meshFilter);
			}
		}
		islandMeshes = list.ToArray();
	}

	private void UpdateVisuals()
	{
		oakWoodMat.color = Color.Lerp(woodColor, Color.white, snowAmount);
		brownMat.color = Color.Lerp(brownColor, snowColor, snowAmount);
		foreach (MeshFilter meshFilter in islandMeshes)
		{
			// Cliffs switch to the snow mesh once snowAmount reaches 0.5.
			meshFilter.mesh = ((!(snowAmount >= 0.5f)) ? cliffMeshGreen : cliffMeshSnow);
		}
	}

	public void SetWoodColor(Color color)
	{
		// The next UpdateVisuals call overwrites these colours.
		oakWoodMat.color = (brownMat.color = color);
	}
}
