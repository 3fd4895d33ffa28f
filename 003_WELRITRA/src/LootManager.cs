/*
 * Spawns pooled item pickups that hop from a source point to a nearby landing spot, and tracks
 * them until they are returned to the pool. CreateLoot searches a ring around the source for a
 * landing spot. It accepts a spot only on the navmesh during expeditions or over ground colliders
 * elsewhere, and prefers spots clear of the player and other pickups.
 * CreateLootAtThisExactPosition spawns the pickup, starts the hop coroutine and registers it in
 * collectibles, and PoolObject and DestroyAllLoot remove entries as pickups go back to the pool.
 */
using UnityEngine;
using UnityEngine.AI;
using NaughtyAttributes;
using System.Collections;
using System.Collections.Generic;

public class LootManager : MonoBehaviour
{
    [Header("Collectible animation properties")]
    public float minDistAway = 1.8f;
    public float maxDistAway = 2.8f;
    public float itemDropAnimationDuration = 0.5f;
    /// <summary>
    /// Height offset over normalized time: 0 at both ends and 2 at the midpoint, added to the
    /// landing height.
    /// </summary>
    public AnimationCurve dropCurveY = new AnimationCurve(new Keyframe(0f, 0f, -1.5f, 1.5f), new Keyframe(0.5f, 2f, 0f, 0f), new Keyframe(1f, 0f, -1.5f, 1.5f));

    [Header("Collectible Ground Check properties")]
    public LayerMask whatIsGround;
    [Range(0.1f, 0.9f)] public float distanceToRaycast = 0.1f;
    public bool preventOverlapWithCollectibles = true;
    public bool preventOverlapWithPlayer = true;
    [HideIf(nameof(preventOverlapWithCollectibles))] public float minimumDistanceBetweenCollectibles = 0.25f;
    [HideIf(nameof(preventOverlapWithPlayer))] public float minimumDistanceFromPlayer = 0.2f;

    /// <summary>
    /// Each pickup spawned here stays listed until pooled, and CreateLoot reads this list for
    /// spacing.
    /// </summary>
    [ReadOnly] public List<RogueCollectible> collectibles = new();

    IEnumerator MoveObjectAlongPath(Transform obj, Vector3 initialPos, Vector3 finalPos)
    {
        float elapsed = 0f;
        while (elapsed < 1f)
        {
            // Time is normalized by the duration. With 0.5 seconds at 60 frames per second each
            // frame adds about 0.033, so the hop takes about 30 frames. Vector3.Lerp clamps t, so
            // the last frame places the object over the landing point.
            elapsed += Time.deltaTime / itemDropAnimationDuration;
            var pos = Vector3.Lerp(initialPos, finalPos, elapsed);
            // Height comes only from the curve plus the landing height, so the hop begins at the
            // landing height rather than at the source's height.
            pos.y = dropCurveY.Evaluate(elapsed) + finalPos.y;
            obj.position = pos;
            yield return 0;
        }
    }

    public RogueCollectible CreateLoot(ItemType resourceType, Vector3 buildingPosition,
        int amount = 1, Vector2? _rangeMultiplier = null)
    {
        // x scales the ring's inner radius and y its outer radius; with no value the unscaled
        // minDistAway to maxDistAway ring is used.
        Vector2 rangeMultiplier = Vector2.one;
        if (_rangeMultiplier != null)
        {
            rangeMultiplier = _rangeMultiplier.Value;
        }

        int numAttempts = 0;
        Vector3 finalPositionOfLoot = Scenes.isBoathouseScene ? Vector3.zero : buildingPosition;

        // The loop always runs at least once, so the initial value above is always replaced. If
        // all 50 tries fail, the last candidate is used anyway.
        while (numAttempts < 50)
        {
            numAttempts++;

            // find random position
            finalPositionOfLoot = buildingPosition + GetPointOnRing(minDistAway * rangeMultiplier.x, maxDistAway * rangeMultiplier.y);
            finalPositionOfLoot.y = buildingPosition.y;

            // if this is expedition, check if valid random position is on navmesh
            bool isExpedition = Scenes.isBoathouseScene && Boathouse.instance.isRoguelikeOrFishingExpedition;
            bool positionIsValid = false;
            if (isExpedition)
            {
                // An expedition spot is valid only when a navmesh point lies within 0.5 units, and
                // the spot then moves onto that point.
                positionIsValid = NavMesh.SamplePosition(finalPositionOfLoot, out NavMeshHit hit, 0.5f, NavMesh.AllAreas);
                // When sampling fails, hit.position is not a real navmesh point, so it is only
                // written here when sampling succeeds.
                if (positionIsValid)
                    finalPositionOfLoot = hit.position;
            }
            else
            {
                // The ray starts distanceToRaycast above the candidate spot.
                if (CheckIfThereIsGroundColliderBelowThisPosition(finalPositionOfLoot + new Vector3(0f, distanceToRaycast, 0f)))
                    positionIsValid = true;
            }

            if (positionIsValid)
            {
                // if position does overlap with any other collectibles or the player, go back to top of this while loop
                bool overlapWithOtherCollectibles = false;
                // Spacing is only enforced while numAttempts is below 20, that is on tries 1 to
                // 19. Later tries accept any valid spot, so a crowded area still gets a drop. The
                // flag covers the player as well as other pickups.
                if (preventOverlapWithPlayer && numAttempts < 20)
                {
                    if ((LocalPlayer.instance.transform.position - finalPositionOfLoot).sqrMagnitude <
                        minimumDistanceFromPlayer * minimumDistanceFromPlayer)
                    {
                        overlapWithOtherCollectibles = true;
                    }
                }

                if (!overlapWithOtherCollectibles && preventOverlapWithCollectibles && numAttempts < 20)
                {
                    foreach (RogueCollectible collectible in collectibles)
                    {
                        // Squared distances are compared, so a 0.25 minimum is checked against
                        // 0.0625.
                        if ((collectible.transform.position - finalPositionOfLoot).sqrMagnitude <
                            minimumDistanceBetweenCollectibles * minimumDistanceBetweenCollectibles)
                        {
                            overlapWithOtherCollectibles = true;
                            break;
                        }
                    }
                }
                if (!overlapWithOtherCollectibles)
                    break; // end while loop and spawn loot drop
            }
        }

        return CreateLootAtThisExactPosition(resourceType, buildingPosition, finalPositionOfLoot, amount);
    }

    public RogueCollectible CreateLootAtThisExactPosition(ItemType resourceType, Vector3 sourcePosition, Vector3 finalPositionOfLoot,
        int amount = 1, float rangeMultiplier = 0f, bool setNullParent = false)
    {
        // Parented to this manager unless setNullParent is set; the pickup starts at
        // sourcePosition and hops to the landing point.
        var collectibleGo = ObjectPool.createObject("RogueCollectible", setNullParent ? null : transform, sourcePosition);
        var collectible = collectibleGo.GetComponent<RogueCollectible>();

        collectible.Initialize(resourceType, amount);

        // With a positive rangeMultiplier, the given landing point gets an extra random ring
        // offset.
        if (rangeMultiplier > 0f)
        {
            finalPositionOfLoot += GetPointOnRing(minDistAway * rangeMultiplier, maxDistAway * rangeMultiplier);
        }
        StartCoroutine(MoveObjectAlongPath(collectible.transform, sourcePosition, finalPositionOfLoot));
        collectibles.Add(collectible);
        return collectible;
    }

    public bool CheckIfThereIsGroundColliderBelowThisPosition(Vector3 position)
    {
        // The ray runs distanceToRaycast + 0.1 down, so it reaches 0.1 below the spot. With 0.1 it
        // starts 0.1 above and is 0.2 long.
        return Physics.Raycast(position, Vector3.down, distanceToRaycast + 0.1f, whatIsGround);
    }

    public Vector3 GetPointOnRing(float aMinRadius, float aMaxRadius)
    {
        Vector2 pointOnRing = Random.insideUnitCircle;
        // The random point's direction sets the heading, and its length (0 to 1) picks the
        // distance between the radii. For a point (0.5, 0) with min 1.8 and max 2.8, the result is
        // 1.8 + 0.5 = 2.3 along x.
        pointOnRing = pointOnRing.normalized * aMinRadius + pointOnRing * (aMaxRadius - aMinRadius);

        return new Vector3(pointOnRing.x, 0f, pointOnRing.y);
    }

    public void PoolObject(RogueCollectible collectible)
    {
        collectibles.Remove(collectible);

        ObjectPool.instance.PoolObject(collectible.gameObject);
    }

    public void DestroyAllLoot()
    {
        // Iterates backwards because PoolObject removes each entry from collectibles.
        for (int i = collectibles.Count - 1; i >= 0; i--)
        {
            PoolObject(collectibles[i]);
        }
    }
}
