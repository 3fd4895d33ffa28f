using NaughtyAttributes;
using UnityEngine;

public class BuildingScene : MonoBehaviour
{
    public BuildingData[] buildingDatas;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    [Button]
    private void InstantiateAll()
    {
        foreach (BuildingData data in buildingDatas)
        {
            Instantiate(data.prefab, transform);
        }
    }
}
