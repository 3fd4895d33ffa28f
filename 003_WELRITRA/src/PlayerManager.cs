/*
 * Marks which spawned player object belongs to this client and keeps each player's name tag
 * current. Awake records the local instance and strips the control, AI and motor components and
 * the audio listener from remote copies. This leaves only the owner to drive its character and
 * hear through it. Each frame the tag shows the owner's nickname, or the user ID when that is
 * empty, in yellow with a star for the master.
 */
using UnityEngine;
using Photon.Pun;
using TMPro;
using Photon.Realtime;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerManager : MonoBehaviourPunCallbacks { 

    [Tooltip("The local player instance. Use this to know if the local player is represented in the Scene")]
    public static PlayerManager LocalPlayerInstance;
    public PlayerScript playerScript;
    public TextMeshProUGUI nameText;

    void Awake()
    {
        if (GetComponent<PhotonView>().IsMine || PhotonNetwork.OfflineMode)
        {
            PlayerManager.LocalPlayerInstance = this;
        }
        else
        {
            Destroy(GetComponent<ThirdPersonUserControl>());
            Destroy(GetComponent<AICharacterControl>());
            Destroy(GetComponent<ThirdPersonCharacter>());

            // Destroys the whole child object holding the AudioListener, so only the local
            // player's copy keeps a listener.
            Destroy(GetComponentInChildren<AudioListener>().gameObject);
        }

        if (PhotonNetwork.IsConnected) {
            enabled = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Offline, the component disables itself, which stops Update, and hides the name tag.
        if (PhotonNetwork.OfflineMode) {
            enabled = false;
            nameText.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (nameText != null) {
            nameText.gameObject.SetActive(true);

            Player player = photonView.Owner;

            if (player != null) {
                nameText.text = string.IsNullOrEmpty(player.NickName) ? player.UserId : player.NickName;
                if (player.IsMasterClient && !PhotonNetwork.OfflineMode) {
                    nameText.color = Color.yellow;
                    nameText.text += "<sprite name=Star>";
                } else {
                    nameText.color = Color.white;
                }
            }
        }

    }
}
