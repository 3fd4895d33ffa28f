/*
 * Previews the Cinematic reveal in the editor outside play mode. The progress slider activates
 * each deck and building child whose index fraction is at or below the slider value.
 */
using NaughtyAttributes;
using UnityEngine;

[ExecuteInEditMode]
public class CinematicTester : MonoBehaviour
{
    public Cinematic cinematic;
    [Range(0,1)]
    public float progress = 1;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Application.isEditor && !Application.isPlaying){
            for (int i = 0; i < cinematic.decksGroup.childCount; i++)
            {
                // With 10 children and progress 0.5, indices 0 to 5 are active, because 5/10
                // passes the <= test. Progress 0 still shows child 0.
                cinematic.decksGroup.GetChild(i).gameObject.SetActive(
                    (float)i/ (float)cinematic.decksGroup.childCount <= progress);
            }
            for (int i = 0; i < cinematic.buildingsGroup.childCount; i++)
            {
                cinematic.buildingsGroup.GetChild(i).gameObject.SetActive(
                    (float)i/ (float)cinematic.buildingsGroup.childCount <= progress);
            }
        }
    }


}
