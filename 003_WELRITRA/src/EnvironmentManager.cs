/*
 * Keeps only the environment whose index matches the current skybox active. It subscribes to
 * skybox changes at Start and applies the current index at once, and it passes position resets and
 * the movement flag on to every environment.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public LoopBackgroundObj[] environments;

    void Start()
    {
        SkyboxManager.instance.onSkyboxChanged += UpdateEnvironment;
        UpdateEnvironment();
    }

    private void UpdateEnvironment()
    {
        int currentEnvIndex = SkyboxManager.instance.currentSkybox;
        // An index past the array logs and returns before anything is deactivated, so the
        // previously active environment stays on.
        if (currentEnvIndex >= environments.Length)
        {
            Debug.LogError("Not enough environments in array. Add more! [" + currentEnvIndex + "]");
            return;
        }
        foreach (LoopBackgroundObj env in environments)
        {
            env.gameObject.SetActive(false);
        }
        environments[currentEnvIndex].gameObject.SetActive(true);
    }

    public void ResetToDefaultPositions() 
    {
        foreach (LoopBackgroundObj env in environments) 
        {
            env.ResetToDefaultPositions();
        }
    }
    public void SetCanMove(bool canMove)
    {
        foreach (LoopBackgroundObj env in environments)
        {
            env.canMove = canMove;
        }
    }
}
