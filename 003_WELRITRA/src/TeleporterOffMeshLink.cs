/*
 * This wraps a Unity OffMeshLink and remembers the Teleporter that created it, set through
 * SetTeleporter right after instantiation.
 */
using UnityEngine;
using UnityEngine.AI;

public class TeleporterOffMeshLink : MonoBehaviour
{
    public OffMeshLink offMeshLink;
    public GameObject teleportFxPrefab;

    public Teleporter island0_startTeleporter { get; private set; }

    public void SetTeleporter(Teleporter startTeleporter)
    {
        this.island0_startTeleporter = startTeleporter;
    }
}
