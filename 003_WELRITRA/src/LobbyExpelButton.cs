using UnityEngine;

public class LobbyExpelButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // If public room in multiplayer session, disable the 'expel' button that appears over player's heads.
        gameObject.SetActive(!Lobby.instance.isPublicRoom);
    }
}
