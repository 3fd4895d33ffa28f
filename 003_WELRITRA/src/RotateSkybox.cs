/*
 * Spins the scene's skybox by advancing its material's _Rotation value every frame, then puts back
 * the starting value when the object is destroyed.
 */
using UnityEngine;

public class RotateSkybox : MonoBehaviour
{
    // Rotation speed factor.
    public float speed = 1f;

    float rotation;
    float defaultRotation;
    
    void Start()
    {
        rotation = defaultRotation = RenderSettings.skybox.GetFloat("_Rotation");
    }

    void Update()
    {
        // Scaling by frame time makes speed a per-second rate independent of frame rate.
        rotation += speed * Time.deltaTime;

        RenderSettings.skybox.SetFloat("_Rotation", rotation);
    }
    void OnDestroy()
    {
        RenderSettings.skybox.SetFloat("_Rotation", defaultRotation);
    }
}
