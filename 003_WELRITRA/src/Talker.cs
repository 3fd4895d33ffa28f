/*
 * When an object tagged Player enters this trigger and VoiceManager allows passers-by to talk, a
 * voice clip chosen for this character is played. The talk bubble shows for the clip's length.
 * Both that clip and talking in general are then put on cooldown.
 */
using UnityEngine;

public class Talker : MonoBehaviour
{
    public GameObject talkBubble;
    public AudioSource audioSrc;
    public Character character;

    public void SetTalkBubbleActive(bool activeSelf)
    {
        talkBubble.SetActive(activeSelf);
    }

    private void Start()
    {
        // The pitch is copied once, at Start, from VoiceManager's source for this character's
        // pitch type.
        audioSrc.pitch = VoiceManager.instance.audioSources[character.pitchType].pitch;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (VoiceManager.instance.CheckIfPasserByCanTalk() == true)
            {
                AudioClip clip = VoiceManager.instance.GetVoiceClipOnSelectedCharacter(character);
                if (clip)
                {
                    SetTalkBubbleActive(true);
                    audioSrc.PlayOneShot(clip);
                    VoiceManager.instance.SetVoiceOnCooldown(clip);
                    VoiceManager.instance.SetTalkOnCooldown();
                    // Invoke finds Deactivate by its string name, so renaming that method stops
                    // the bubble from hiding.
                    Invoke("Deactivate", clip.length);
                }
            }
        }
    }

    private void Deactivate()
    {
        SetTalkBubbleActive(false);
    }
}
