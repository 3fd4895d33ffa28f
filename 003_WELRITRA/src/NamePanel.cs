/*
 * Represents one player slot in the lobby. setLocked shows the lock by toggling the icon and
 * greying the image. A click lets the master open the expel panel for the player at this slot
 * unless it is the master's own character. The slot index comes from the object's name through
 * Toolbox.getIndex.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class NamePanel : MonoBehaviour
{
    int index;
    public Image lockIcon;
    public Image image;

    public bool isLocked;
    public Color originalColor;

    /// <summary>
    /// Run from the Inspector context menu to store the current image colour, which setLocked
    /// restores when unlocking.
    /// </summary>
    [ContextMenu("Assign Original Color")]
    private void editorAssignOriginalColor() {
        originalColor = image.color;
    }

    void Start()
    {
        image = GetComponent<Image>();
        index = Toolbox.getIndex(name);
    }


    public void setLocked(bool _isLocked) {
        isLocked = _isLocked;
        lockIcon.gameObject.SetActive(isLocked);
        
        if (isLocked) {
            image.color = Color.grey;
        }else {
            image.color = originalColor;
        }
    }

    Character character;
    public void ClickedNamePanel() {
        if (PhotonNetwork.IsMasterClient && index < Lobby.instance.photonManager.players.Count) {
            character = Lobby.instance.photonManager.players[index];

            if (character != Lobby.instance.character) {
                Lobby.instance.openExpelPanel(index);
            }
        }

        
    }
}
