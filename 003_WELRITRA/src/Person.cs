/*
 * Ties one character to the scene's PersonSpawner. At Start it picks the main-menu or game-scene
 * spawner, adds itself to that spawner's personList, and removes itself again in OnDestroy. fall
 * is forwarded to the FallIfNotColliding reference. A PunRPC lets every client switch the model
 * through RigController. setAsDummy strips the behaviour components so the body stays but does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// A person is a penguin, settler, seagull, mouse, etc.
public class Person : MonoBehaviour
{
    public FallIfNotColliding fallIfNotColliding;

    /// <summary>
    /// Turns this person into one of the polyperfect models (sent to every client).
    /// </summary>
    [Photon.Pun.PunRPC]
    public void SetPolyperfectCharacterRpc(int index)
    {
        GetComponent<RigController>().SetPolyperfectCharacter(index);
    }
    PersonSpawner personSpawner;

    // Start is called before the first frame update
    void Start()
    {
        if(Scenes.isMainMenu)
        {
            personSpawner = MainMenu.instance.personSpawner;
        }
        else if (Scenes.isGameScene)
        {
            personSpawner = Toolbox.instance.personSpawner;
        }

        // In any other scene there is no spawner, so the person is never listed.
        if(personSpawner != null)
        {
            personSpawner.personList.Add(this);
            personSpawner.updatePersonCountText();
        }
    }

    /// <summary>
    /// Uses the spawner captured in Start, so only a person that was added is ever removed.
    /// </summary>
    private void OnDestroy() {
        if(personSpawner != null)
        {
            personSpawner.personList.Remove(this);
            personSpawner.updatePersonCountText();
        }
    }

    public void fall()
    {
        fallIfNotColliding.fall();
    }

    public void setAsDummy()
    {
        // Remove AgentAI, NavmeshAgent, Charcater, so it wouldn't do anything
        Destroy(GetComponent<Character>());
        // Unity's Destroy removes components at the end of the frame, so they still exist for the
        // rest of this one.
        Destroy(GetComponent<AgentAI>());
        Destroy(GetComponent<NavMeshAgent>());

        // Disable this component
        enabled = false;
    }
}
