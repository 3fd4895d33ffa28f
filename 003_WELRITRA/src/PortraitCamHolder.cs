/*
 * Exposes the transform of a child portrait camera and captures a Sprite from it through
 * TextToImage.CaptureScreenPortrait.
 */
using UnityEngine;

public class PortraitCamHolder : MonoBehaviour
{
    public Camera portraitCam;

    private void Reset()
    {
        portraitCam = GetComponentInChildren<Camera>(true);
    }

    public Vector3 position { get { return portraitCam.transform.position; } }
    public Quaternion rotation { get { return portraitCam.transform.rotation; } }

    public Sprite TakePortrait()
    {
        return TextToImage.CaptureScreenPortrait(portraitCam);
    }
}
