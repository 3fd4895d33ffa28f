using NaughtyAttributes;
using System.Collections;
using UnityEngine;

/// <summary>
/// Handles showing level meshes and power meshes, as well as instantiating (and destroying) upgrade/smoke/whiteFlash visual effects.
/// </summary>
public class BuildingUpgradeVisuals : MonoBehaviour
{
    public BuildingScript bs;

    [Header("FX Prefabs")]
    public GameObject[] upgradeFxPrefabs;
    public GameObject smokePrefab;
    public GameObject whiteFlashPrefab;

    [Header("Upgrades")]
    [Tooltip("If true, subsequent level meshes are activated without deactivating previous ones in the array.\nE.g. True for Rock to additively show the Bench and Treehouse")]
    public bool showAdditively;
    public GameObject[] levelMeshes;
    public GameObject[] levelMeshes2;//This is used for only second path (eg. Mine)
    public GameObject[] meshesHiddenAtMaxLevel;

    [Header("Power upgrade")]
    public GameObject[] powerUpgradeMeshes;

    private void Start()
    {
        if (bs)
        {
            // Subscribed on ghosts as well, so upgrade previews show the right meshes.
            bs.onUpgraded += UpdateLevelMeshesDisplayedAfterUpgrade;
            UpdateLevelMeshesDisplayedAfterUpgrade();
            if (!bs.isGhost) //Don't require all BuildingUpgradeVisuals on ghosts to subscribe to events
            {
                InstantiateSmokeVisualEffect();
                bs.onMove += InstantiateSmokeVisualEffect;
                bs.onDelete += InstantiateWhiteFlashVisualEffect;
                bs.onUpgraded += HandleSpecialBuildingVisuals;
                HandleSpecialBuildingVisuals();

            }
        }
    }

    /// <summary>
    /// Only Mysterious_Statue changes: level2 of 1, 2 and 3 or more gives brown, grey and gold; at
    /// 0 the materials stay as they are.
    /// </summary>
    private void HandleSpecialBuildingVisuals()
    {
        if (bs.data.buildingType == BuildingType.Mysterious_Statue)
        {
            foreach (GameObject levelMesh in levelMeshes)
            {
                if (bs.level2 >= 3)
                {
                    levelMesh.GetComponent<MeshRenderer>().material = SpriteCache.instance.goldBlinn;
                }
                else if (bs.level2 >= 2)
                {
                    levelMesh.GetComponent<MeshRenderer>().material = SpriteCache.instance.greyBlinn;
                }
                else if (bs.level2 >= 1)
                {
                    levelMesh.GetComponent<MeshRenderer>().material = SpriteCache.instance.brownBlinn;
                }
            }
        }
    }

    public void UpdateLevelMeshesDisplayedAfterUpgrade()
    {
        if (!showAdditively) //!additively means only one mesh can be activated at any time
        {
            for (int i = 0; i < levelMeshes.Length; i++)
            {
                // Exclusive mode: only the mesh at index bs.level is shown, so level 2 shows
                // levelMeshes[2] alone.
                levelMeshes[i].SetActive(i == bs.level);
            }
        }
        else
        {
            for (int i = 0; i < levelMeshes.Length; i++) //To be additive just activate all the meshes up to and including the building's level
            {
                // Additive mode: level 2 shows indices 0, 1 and 2.
                levelMeshes[i].SetActive(bs.level >= i);
            }
        }

        if (bs.level >= bs.data.maxLevel)
        {
            foreach (GameObject g in meshesHiddenAtMaxLevel)
            {
                g.SetActive(false);
            }
        }

        // The second path updates for two-path buildings, or for single-path ones that are still
        // at level 0.
        if (!bs.data.isSingleUpgradePath || (bs.level <= 0))
        {
            // levelMeshes2 must be longer than level2; in exclusive mode the previous mesh is
            // hidden first.
            if (levelMeshes2.Length > bs.level2 && levelMeshes2.Length > 0)
            {
                if (!showAdditively && bs.level2 >= 1)
                {
                    levelMeshes2[bs.level2 - 1].SetActive(false);
                }
                levelMeshes2[bs.level2].SetActive(true);
            }
        }

        for (int i = 0; i < powerUpgradeMeshes.Length; i++)
        {
            // powerLevel 2 shows power meshes 0 and 1.
            powerUpgradeMeshes[i].SetActive(bs.powerLevel > i);
        }
    }

    /// <summary>
    /// Prefab index 0 -> UpgradeFx_Green
    /// Prefab index 1 -> UpgradeFx_Red
    /// Prefab index 2 -> UpgradeFx_Path1
    /// Prefab index 3 -> UpgradeFx_Path2
    /// </summary>
    public void InstantiateUpgradeVisualEffect(int prefabIndex)
    {
        if (!Toolbox.instance.hasStarted)//Otherwise purple effects will spawn on all existing buildings at time t = 0 when ghost upgrado is triggered
            return;

        if (bs.data.isSingleUpgradePath)
        {
            // Single-path buildings swap the green and red effects for Path1.
            if (prefabIndex == 0 || prefabIndex == 1)//Upgrade FX 0 and 1 are for additive upgrade path cards. (Just use Upgrade Path 1 & 2 when not additive)
                prefabIndex = 2;
        }

        // prefabIndex must be inside upgradeFxPrefabs; index 4 is scaled up below even though the
        // summary lists only four prefabs.
        GameObject fx = Instantiate(upgradeFxPrefabs[prefabIndex], bs.buildingObj.transform.position, upgradeFxPrefabs[prefabIndex].transform.rotation);

        if (prefabIndex == 0 || prefabIndex == 1)//Upgrade FX 0 and 1 are for additive upgrade path cards. (Just use Upgrade Path 1 & 2 when not additive)
            fx.transform.localScale *= 0.5f;
        else if (prefabIndex == 4)
            fx.transform.localScale *= 1.5f;

        StartCoroutine(DestroyFX(fx));

        //Bounce animation without disabling the animator (and particle effect)
        bs.buildingObj.GetComponent<Animator>().Play("BuildingUpgradeBounceAnim", -1, 0f);
    }

    public void InstantiateSmokeVisualEffect()
    {
        if (Scenes.isBuildPlayerBaseOrRocketCinematic)
        {
            return;
        }
        if (!Toolbox.instance.hasStarted) //Otherwise purple effects will spawn on all existing buildings at time t = 0 when ghost upgrado is triggered
        {
            return;
        }

        GameObject smokeEffect = Instantiate(smokePrefab, bs.buildingObj.transform.position + new Vector3(0, 0.2f, 0), smokePrefab.transform.rotation);

        StartCoroutine(DestroyFX(smokeEffect));
    }

    public void InstantiateWhiteFlashVisualEffect()
    {
        if (!Toolbox.instance.hasStarted) //Otherwise purple effects will spawn on all existing buildings at time t = 0 when ghost upgrado is triggered
        {
            return;
        }
        GameObject whiteFlashEffect = Instantiate(whiteFlashPrefab, bs.buildingObj.transform.position + new Vector3(0, 0.3f, 0), whiteFlashPrefab.transform.rotation);
        StartCoroutine(DestroyFX(whiteFlashEffect));
    }

    IEnumerator DestroyFX(GameObject fx)
    {
        // Every effect is removed after three seconds; the check covers one destroyed earlier.
        yield return new WaitForSeconds(3);
        if (fx)
            Destroy(fx);
    }
}
