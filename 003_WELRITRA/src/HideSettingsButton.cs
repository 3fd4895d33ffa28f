using UnityEngine;

public class HideSettingsButton : MonoBehaviour
{
    public bool activeState;

    // Start is called before the first frame update
    void Start()
    {
        // Whatever scene holds this sets the global settings button to activeState when it starts.
        CanvasGlobal.instance.settingButton.SetActive(activeState);
    }
}
