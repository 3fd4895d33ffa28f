using UnityEngine;

/// <summary>
/// Keeps fire visuals on while fireDuration is above zero and counts it down each frame.
/// </summary>
public class CharacterFire : MonoBehaviour
{
    [Tooltip ("If specified, this character will put out its fire if it goes underwater")]
    public Character character;
    [SerializeField]
    GameObject fire;
    [SerializeField]
    GameObject wildFire;
    public float fireDuration;

    /// <summary>
    /// Editor Reset only; the child objects must be named FireMobile and WildFire, or Find returns
    /// null and .gameObject throws.
    /// </summary>
    void Reset()
    {
        fire = transform.Find("FireMobile").gameObject;
        wildFire = transform.Find("WildFire").gameObject;
    }

    void Update()
    {
        // Underwater clears the timer so the visuals switch off in this same frame.
        if (character != null && character.isUnderwater)
            fireDuration = 0f;

        if (fireDuration > 0)
            fireDuration -= (Time.deltaTime);

        if (fire != null) 
            fire.SetActive(fireDuration > 0);
        if (wildFire != null) 
            wildFire.SetActive(fireDuration > 0);
    }

    /// <summary>
    /// Replaces the remaining time rather than adding, so a shorter duration can cut an existing
    /// fire short.
    /// </summary>
    public void SetOnFire(float duration) //We don't need to set to fire if is already on fire. We just need to set duration. 
    {
        fireDuration = duration;
    }

    void OnTriggerEnter(Collider other)
    {
        // Other props that can set to fire
        if (other.CompareTag("FireSpreader"))
            SetOnFire(30);
    }

    [ContextMenu("Set On Fire 120s")]
    void CheatSetSelfOnFire()
    {
        SetOnFire(120);
    }
}
