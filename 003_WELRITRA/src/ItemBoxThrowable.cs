using Photon.Pun;
using UnityEngine;

/// <summary>
/// The loose, dropped form of an item box. It can be looted only after it has been lying for a
/// moment, so the player who threw it does not pick it up at once.
/// </summary>
public class ItemBoxThrowable : MonoBehaviourPun
{
    public ItemBox itemBox;
    public float minimumDurationBeforeItCanBeLooted = 1f;
    public float durationAlive;

    void Awake()
    {
        if (itemBox == null) itemBox = GetComponentInChildren<ItemBox>(true);
    }

    void Update()
    {
        durationAlive += Time.deltaTime;
    }
}
