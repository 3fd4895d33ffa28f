/*
 * Each click steps the virtual camera's follow offset through three fixed positions, wrapping from
 * the third back to the first.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class ChangeCameraButton : MonoBehaviour
{
    public int mode = 0;
    public CinemachineVirtualCamera vcam;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(ClickedBtn);
    }

    void ClickedBtn()
    {
        // From the starting mode 0, the first click gives mode 1. After mode 2, the modulo wraps
        // back to 0.
        mode++;
        mode %= 3;

        if (mode == 0)
        {
            vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(0f, 2f, -3f);
        }
        else if (mode == 1)
        {
            vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(-3f, 2f, 0f);
        }
        else
        {
            vcam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = new Vector3(3f, 2f, 0f);
        }
    }
}
