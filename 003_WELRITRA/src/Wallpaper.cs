/*
 * Runs an interactive scene with a fresh Game named "Wallpaper" created in Awake. Sliders control
 * time of day, clouds, camera dolly position, water height, dock length, volume and wind. Holding
 * the left mouse button spawns the creature chosen by the current tab where a ray hits the quads
 * layer, at most once per spawnCooldown. Update also pushes both picker colours to the wood and
 * water every frame, and switches night visuals when the hour crosses 6 or 18. Spawned settlers,
 * fish and ducks are kept in lists so DeleteAllSettlers can destroy them along with the managers'
 * birds.
 */
using System.Collections.Generic;
using Cinemachine;
using Mewlist.MassiveClouds;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Wallpaper : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; whichever Wallpaper wakes last overwrites it.
	/// </summary>
	public static Wallpaper instance;

	[Header("Buttons")]
	public Button deleteAllBtn;

	public Slider timeOfDaySlider;

	public Slider cloudinessSlider;

	public Slider camDistanceSlider;

	public Slider waterLevelSlider;

	public Slider dockSizeSlider;

	public Slider musicVolumeSlider;

	public FairyLightSlider fairyLightSlider;

	public Slider windSpeedSlider;

	public CinemachineVirtualCamera vcam;

	public TabButtons tabButtons;

	[Tooltip("These objs only activate at night")]
	public GameObject[] nightObjs;

	[Header("Spawnables")]
	[Tooltip("Must be set to the same layer as the quads")]
	public LayerMask quadsLayerMask;

	public GameObject settlerFallerPrefab;

	public GameObject settlerPrefab;

	public GameObject fishPrefab;

	public GameObject fishRigidbodyPrefab;

	public GameObject penguinPrefab;

	public GameObject duckPrefab;

	public GameObject kewiPrefab;

	[Header("Components")]
	public bool isNight;

	public Material yellowEmissiveMat;

	public Light dirLightDay;

	public AtmosPad atmosPad;

	public FlexibleColorPicker fcp;

	public FlexibleColorPicker fcp2;

	public SnowManager snowManager;

	public DoveManagerSimple doveManager;

	public DoveManagerSimple doveManagerParrot;

	public DoveManagerSimple doveManagerKewi;

	public KWS.WaterSystem waterSystem;

	public ActivateChildCount dockGroup;

	/// <summary>
	/// Objects destroyed by DeleteAllSettlers; settlers are added to people only through
	/// SpawnSettler.
	/// </summary>
	private List<GameObject> people = new List<GameObject>();

	private List<GameObject> ducks = new List<GameObject>();

	private List<GameObject> fishes = new List<GameObject>();

	private float spawnElapsed;

	/// <summary>
	/// Minimum seconds between spawns while the button is held, so 0.1 allows at most about ten
	/// spawns per second.
	/// </summary>
	private float spawnCooldown = 0.1f;

	private void Awake()
	{
		instance = this;
		Game.current = new Game();
		Game.current.savefileName = "Wallpaper";
	}

	private void Start()
	{
		QualitySettings.lodBias = 4f;
		QualitySettings.pixelLightCount = 12;
		// Volume and visuals are applied from the starting values here, because the slider
		// listeners are only added afterwards.
		AudioListener.volume = musicVolumeSlider.value;
		UpdateVisuals();
		deleteAllBtn.onClick.AddListener(DeleteAllSettlers);
		timeOfDaySlider.onValueChanged.AddListener(UpdateAtmos);
		cloudinessSlider.onValueChanged.AddListener(UpdateAtmos);
		camDistanceSlider.onValueChanged.AddListener(UpdateCamDist);
		waterLevelSlider.onValueChanged.AddListener(UpdateWater);
		dockSizeSlider.onValueChanged.AddListener(UpdateDockSize);
		musicVolumeSlider.onValueChanged.AddListener(UpdateVolume);
		windSpeedSlider.onValueChanged.AddListener(UpdateWindSpeed);
		// GetCurrentDisplayNumber is a zero-based layout index, so 1 means the second display;
		// setting slider values here also fires the listeners just added.
		if (GetCurrentDisplayNumber() == 1)
		{
			timeOfDaySlider.value = 0.7f;
			fairyLightSlider.GetComponent<Slider>().value = 0f;
		}
	}

	private void Update()
	{
		spawnElapsed += Time.deltaTime;
		// The timer keeps growing while no spawn happens and is reset only when a spawn succeeds
		// the checks.
		if (Input.GetMouseButton(0) && spawnElapsed >= spawnCooldown && !CafeCanvas.IsPointerOverUIObject())
		{
			spawnElapsed = 0f;
			SpawnCreature();
		}
		snowManager.SetWoodColor(fcp.color);
		waterSystem.TurbidityColor = fcp2.color;
		// Night covers hours up to 6 and from 18 on; UpdateVisuals runs only when the state
		// changes, not every frame.
		if (atmosPad.Hour <= 6f || atmosPad.Hour >= 18f)
		{
			if (!isNight)
			{
				isNight = true;
				UpdateVisuals();
			}
		}
		else if (isNight)
		{
			isNight = false;
			UpdateVisuals();
		}
	}

	private void SpawnFish(Vector3 spawnPos, bool isInAir)
	{
		// Fish dropped in the air use the rigidbody prefab with a random rotation.
		if (isInAir)
		{
			fishes.Add(Object.Instantiate(fishRigidbodyPrefab, spawnPos, Random.rotation));
			return;
		}
		// Fish on the ground are offset, turned 180 degrees about Y, and their animation starts
		// partway through at normalized time 0.13333334.
		GameObject gameObject = Object.Instantiate(fishPrefab, spawnPos + new Vector3(0f, 1f, -1.5f), Quaternion.Euler(new Vector3(0f, 180f, 0f)));
		gameObject.GetComponentInChildren<Animator>().Play(0, -1, 0.13333334f);
		fishes.Add(gameObject);
	}

	public void SpawnSettler(Vector3 pos, int polyperfectModelIndex)
	{
		RigController component = Object.Instantiate(settlerPrefab, pos, Quaternion.identity).GetComponent<RigController>();
		component.SetPolyperfectCharacter(polyperfectModelIndex);
		people.Add(component.gameObject);
	}

	private void SpawnCreature()
	{
		// Casts a ray from the mouse through the main camera, up to 100 units, against
		// quadsLayerMask only; a miss spawns nothing.
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hitInfo, 100f, quadsLayerMask))
		{
			return;
		}
		Vector3 point = hitInfo.point;
		// The tab index picks the creature, and tabs above 5 spawn nothing.
		if (tabButtons.currentTab == 0)
		{
			RigController component = Object.Instantiate(settlerFallerPrefab, point, Quaternion.identity).GetComponent<RigController>();
			component.animator.SetBool("OnGround", value: false);
			component.RandomizeCharacter();
		}
		else if (tabButtons.currentTab == 1)
		{
			doveManager.CreateDove(point);
		}
		else if (tabButtons.currentTab == 2)
		{
			doveManagerParrot.CreateDove(point);
		}
		else if (tabButtons.currentTab == 3)
		{
			SpawnFish(point, hitInfo.transform.name == "Quad*");
		}
		else if (tabButtons.currentTab == 4)
		{
			doveManagerKewi.CreateDove(point);
		}
		else if (tabButtons.currentTab == 5)
		{
			GameObject gameObject = Object.Instantiate(duckPrefab, point, Random.rotation);
			// Ducks are spawned at half scale and tracked for deletion; doves, parrots and kewis
			// are owned by their managers.
			gameObject.transform.localScale *= 0.5f;
			ducks.Add(gameObject);
		}
	}

	private void UpdateAtmos(float value)
	{
		// Ignores the passed value and reads both sliders, so either listener updates hour and
		// clouds together. Slider 0 gives 0.3333 × 24 ≈ 8.0 hours; 0.7 gives (1.0333 % 1) × 24 ≈
		// 0.8 hours.
		atmosPad.SetHour((timeOfDaySlider.value + 0.3333f) % 1f * 24f);
		atmosPad.SetVariation(cloudinessSlider.value);
	}

	private void UpdateWater(float value)
	{
		waterSystem.transform.parent.position = new Vector3(0f, waterLevelSlider.value, 0f);
		// Water height also sets transparency: level 0 gives 2 and level 1 gives 3.
		waterSystem.Transparent = 2f + waterLevelSlider.value * 1f;
	}

	private void UpdateDockSize(float value)
	{
		// The value is a fraction of the dock group's children; 0.5 with 10 children gives 5, and
		// the cast truncates.
		dockGroup.SetChildCount((int)(value * dockGroup.transform.childCount));
	}

	private void UpdateVolume(float value)
	{
		AudioListener.volume = value;
	}

	private void UpdateWindSpeed(float value)
	{
		waterSystem.WindSpeed = value;
	}

	private void UpdateCamDist(float value)
	{
		// The slider value is used directly as the dolly's path position.
		vcam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition = value;
	}

	private void DeleteAllSettlers()
	{
		// Objects are destroyed from the back of each list, and the lists are replaced with empty
		// ones afterwards.
		for (int num = people.Count - 1; num >= 0; num--)
		{
			Object.Destroy(people[num]);
		}
		for (int num2 = fishes.Count - 1; num2 >= 0; num2--)
		{
			Object.Destroy(fishes[num2]);
		}
		for (int num3 = ducks.Count - 1; num3 >= 0; num3--)
		{
			Object.Destroy(ducks[num3]);
		}
		people = new List<GameObject>();
		fishes = new List<GameObject>();
		ducks = new List<GameObject>();
		doveManager.DestroyAllDoves();
		doveManagerParrot.DestroyAllDoves();
		doveManagerKewi.DestroyAllDoves();
	}

	private void UpdateVisuals()
	{
		foreach (GameObject gameObject in nightObjs)
		{
			gameObject.SetActive(isNight);
		}
		// Turning the water object off and on makes Unity call its disable and enable handlers
		// again after the visuals change.
		waterSystem.gameObject.SetActive(value: false);
		waterSystem.gameObject.SetActive(value: true);
		if (isNight)
		{
			yellowEmissiveMat.EnableKeyword("_EMISSION");
		}
		else
		{
			yellowEmissiveMat.DisableKeyword("_EMISSION");
		}
	}

	private void OnDestroy()
	{
		// Turns emission back on when this object is destroyed, so the material is not left in its
		// daytime state.
		yellowEmissiveMat.EnableKeyword("_EMISSION");
	}

	public void ResetWoodColor()
	{
		fcp.color = fcp.startingColor;
	}

	public void ResetWaterColor()
	{
		fcp2.color = fcp2.startingColor;
	}

	public void RestartScene()
	{
		// The active scene is reloaded by build index only when Yes is chosen.
		PopupBox.instance.OpenPopup("Reset scene?", "", "Yes", "No", "", 1f, delegate
		{
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}, null);
	}

	public int GetCurrentDisplayNumber()
	{
		// Returns the main window's display index within the layout, or -1 when List.IndexOf finds
		// no match.
		List<DisplayInfo> list = new List<DisplayInfo>();
		Screen.GetDisplayLayout(list);
		return list.IndexOf(Screen.mainWindowDisplayInfo);
	}
}
