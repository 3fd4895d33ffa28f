/*
 * Moves a NavMeshAgent across off-mesh links by hand instead of letting the agent traverse them
 * itself. Plain links are crossed instantly. Links carrying a TeleporterOffMeshLink run a timed
 * coroutine that plays effects and teleporter animations, moves the object, and then completes the
 * link. character.isUsingTeleporter stops a second coroutine from starting while the first is
 * running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class InstantlyTeleportBetweenOffMeshLinks : MonoBehaviour
{
  private NavMeshAgent agent;
  private Character character;
  private bool isUsingTeleporter;

  private void Start()
  {
    this.agent = this.GetComponent<NavMeshAgent>();
    this.character = this.GetComponent<Character>();
    // Manual traversal only works with autoTraverseOffMeshLink off, so it is switched off here if
    // it was left on.
    if (!this.agent.autoTraverseOffMeshLink)
      return;
    Debug.LogWarning((object) (this.name + "'s agent should have 'AutoTraverseOffMeshLink' disabled in the inspector!\nDisabling for you."));
    this.agent.autoTraverseOffMeshLink = false;
  }

  private void Update()
  {
    if (!this.agent.isOnOffMeshLink)
      return;
    TeleporterOffMeshLink teleporterOffMeshLink = this.agent.currentOffMeshLinkData.offMeshLink == null ? null : this.agent.currentOffMeshLinkData.offMeshLink.GetComponent<TeleporterOffMeshLink>();
    if (teleporterOffMeshLink != null)
    {
      if (this.character.isUsingTeleporter)
        return;
      // The flag is set in the same frame, so later Updates on this link return early until the
      // coroutine clears it.
      this.StartCoroutine(this.BeginTeleportProcessCR(teleporterOffMeshLink));
      this.character.isUsingTeleporter = true;
    }
    else
    {
      this.transform.position = this.agent.currentOffMeshLinkData.endPos;
      this.agent.CompleteOffMeshLink();
    }
  }

  private IEnumerator BeginTeleportProcessCR(TeleporterOffMeshLink offMeshLink)
  {
    // The link's path cost rises by 100 for the duration of the teleport and drops back at the
    // end. The null check covers a link destroyed in the meantime.
    offMeshLink.offMeshLink.costOverride += 100f;
    offMeshLink.island0_startTeleporter.DeactivateOtherOffMeshLinksExcept(offMeshLink);
    Teleporter startTeleporter = BuildingManager.instance.GetBuildingAtPosition(this.agent.currentOffMeshLinkData.startPos).teleporter;
    Teleporter endTeleporter = BuildingManager.instance.GetBuildingAtPosition(this.agent.currentOffMeshLinkData.endPos).teleporter;
    // Captured before the waits, because the final move uses this position after the delays.
    Vector3 endPos = this.agent.currentOffMeshLinkData.endPos;
    ObjectPool.createObject(offMeshLink.teleportFxPrefab.name, null, offMeshLink.offMeshLink.startTransform.position);
    ObjectPool.createObject(offMeshLink.teleportFxPrefab.name, null, offMeshLink.offMeshLink.endTransform.position);
    this.transform.position = this.agent.currentOffMeshLinkData.startPos;
    OffMeshLinkManager.instance.CreateOrb(this.agent.currentOffMeshLinkData.startPos + new Vector3(0.0f, 1f, 0.0f), this.agent.currentOffMeshLinkData.endPos + new Vector3(0.0f, 1f, 0.0f), startTeleporter.teleportDuration);
    startTeleporter.animator.Play(0, -1, 0.0f);
    endTeleporter.animator.Play(0, -1, 0.0f);
    // With teleportDuration 2, the object appears at the end after 2 seconds and the link
    // completes after 3.
    yield return new WaitForSeconds(startTeleporter.teleportDuration);
    this.transform.position = endPos;
    yield return new WaitForSeconds(startTeleporter.teleportDuration / 2f);
    this.agent.CompleteOffMeshLink();
    this.character.isUsingTeleporter = false;
    if (offMeshLink != null)
      offMeshLink.offMeshLink.costOverride -= 100f;
  }
}
