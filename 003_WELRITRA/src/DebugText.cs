using TMPro;
using UnityEngine;

public class DebugText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the ghost position each frame, or "Null" when no ghost exists.
        base.GetComponent<TextMeshProUGUI>().text = (BuildingManager.instance.ghost == null ? "Null" : BuildingManager.instance.ghost.transform.position.ToString());
    }
}
