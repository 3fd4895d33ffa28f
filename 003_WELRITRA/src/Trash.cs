/*
 * Debris that drifts each frame until a net catches it and then waits to be clicked for the net's
 * output. Update moves it by Rigidbody velocity or by direct translation. OnCaughtInNet records
 * the net, and DisableMovement freezes physics, animation and rotation. OnEnable undoes all of
 * that, so a pooled object starts fresh, and scene-placed world objects skip Update entirely.
 */
using UnityEngine;

public class Trash : ClickableDebris
{
    /// <summary>
    /// Land debris moves only along x; water debris also drifts toward negative z.
    /// </summary>
    float zSpeed {
        get {
            if (!isLand) {
                return 0.5f;
            } else {
                return 0;
            }
        }
    }
    float xSpeed = 0.5f;
    float deceleration = 0.03f;
    public Collider meshCollider;

    /// <summary>
    /// A value of -1 means Start has not yet recorded the layer, so the first OnEnable, which runs
    /// before Start, leaves the layer alone.
    /// </summary>
    int originalLayer = -1;
    bool isOnWaterAndCanMoveForward = true;
    public bool isCaughtInNet = false;
    public bool isLand {
        get {
            // Same height threshold as TrashSpawner.isLand: a y of -2 or above counts as land.
            return (transform.position.y >= -2);
        }
    }
    Vector3 v;
    Rigidbody rb;
    bool canBeMovedByPlayer;
    bool hasRigidbody;
    RotateScript rotateScript;
    IdleRotateAnimationScript rotateScript2;
    Animator animator;

    public delegate void OnCollect(Trash trash);
    /// <summary>
    /// Invoked by TrashSpawner.removeTrash just before the object returns to the pool.
    /// </summary>
    public OnCollect onCollect;

    public bool canBeCaughtInNet
    {
        get
        {
            return trashType != TrashType.BigFish;
        }
    }
    public bool isWorldObj { get; private set; }
    public BuildingScript netBs;

    /// <summary>
    /// Restores everything DisableMovement changes, plus scale and net state, because pooled
    /// objects are re-enabled rather than recreated.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();

        if (hasRigidbody) {
            rb.isKinematic = false;
        }

        if (meshCollider != null) {
            meshCollider.isTrigger = false;
        }
        transform.localScale = Vector3.one;

        if (originalLayer != -1 ) {
            gameObject.layer = originalLayer;
        }

        isOnWaterAndCanMoveForward = true;
        isCaughtInNet = false;
        netBs = null;

        if (animator) {
            animator.enabled = true;
        }
        if (rotateScript) {
            rotateScript.enabled = true;
        }
        if (rotateScript2) {
            rotateScript2.enabled = true;
        }
    }

    protected override void Awake() {
        base.Awake();

        rb = GetComponent<Rigidbody>();
        hasRigidbody = rb != null;

        animator = GetComponentInChildren<Animator>();
        rotateScript = GetComponentInChildren<RotateScript>();
        rotateScript2 = GetComponentInChildren<IdleRotateAnimationScript>();
    }

    void Start () {
       if (hasRigidbody && !rb.isKinematic) {
            // v is still zero at this point, so a dynamic body starts at rest until Update sets
            // its velocity.
            rb.linearVelocity = v;
        }

        originalLayer = gameObject.layer;
        // WorldDebris.Awake sets isWorldObj before this Start runs, so scene debris stops
        // receiving Update calls.
        enabled = !isWorldObj;
    }
	
	void Update () {
        if (!isOnWaterAndCanMoveForward) {
            return;
        }

        if (hasRigidbody) {
            if (!rb.isKinematic) {
                if (isLand) {
                    SlowdownLandDebrisThatMoveSideways();
                }

                // v.y is never assigned and stays 0, so the whole velocity is rewritten each frame
                // and any vertical motion is cancelled.
                v.x = -xSpeed;
                v.z = -zSpeed;
                rb.linearVelocity = v;
            }
        }
        else {
            // Both steps are scaled by Time.deltaTime, so speed on water without a Rigidbody
            // does not depend on frame rate.
            transform.position += new Vector3(-xSpeed * Time.deltaTime, 0, -zSpeed * Time.deltaTime);
        }
    }

    private void SlowdownLandDebrisThatMoveSideways() {
       if (v.z > 0) {
            // Positive z velocity shrinks by the deceleration fraction per second: at v.z = 1 and
            // 60 fps, one frame removes 1 × 0.03 / 60 = 0.0005.
            v.z -= v.z * deceleration * Time.deltaTime;
        }
        else if (v.z < 0) {
            v.z += v.z * deceleration * Time.deltaTime;
        }
    }

    public void ClickedTrashWhileInNet() {
        // Only trash that went through OnCaughtInNet has a net to collect from.
        if (netBs == null) {
            return;
        }

        if (trashType == TrashType.Fish || trashType == TrashType.GoldenFish) {
            Game.current.fishesCollected++;
        } else if (trashType == TrashType.Planks) {
            Game.current.plankObjectsClicked++;
        }

        // For each net output slot holding a positive amount, shows a floating text, adds the
        // items to the inventory, then asks the net to remove that output.
        for (int i = 0; i < netBs.currResources.Length; i++) {
            if (netBs.currResources[i] > 0) {
                ObjectPool.createTextWithKey("+" + netBs.currResources[i].ToString() + " " + Item.GetSprite(netBs.resourcesProduced[i]));
                Inventory.instance.AddItem(netBs.resourcesProduced[i], netBs.currResources[i], true);
                netBs.TryToRemoveOutputResource(i, true);
            }
        }
        // The spawner fires onCollect and returns this object to the pool.
        Toolbox.instance.trashSpawner.removeTrash(gameObject);
    }

    public void OnCaughtInNet(BuildingScript netBs) {
        isCaughtInNet = true;
        this.netBs = netBs;
        DisableMovement();
    }

    public CostData GetReward() {
        if (trashType == TrashType.Planks) {
            // The int upper bound is exclusive, so the roll gives 4 to 6 wood, plus 2 for each net
            // upgrade not yet researched. With no upgrades, a roll of 5 gives 9.
            int woodAmount = Random.Range(4, 7);
            if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Upgrade_Lightweight_Nets)) {
                woodAmount += 2;
            }
            if (!Toolbox.instance.researchManager.CheckIfHasResearched(ResearchType.Upgrade_Wood_Nets)) {
                woodAmount += 2;
            }
            return new CostData(ItemType.Wood, woodAmount);
        }
        else if (trashType == TrashType.Red_Envelope) {
            return new CostData(ItemType.Red_Envelope, 1);
        }
        else if (trashType == TrashType.Fish) {
            return new CostData(ItemType.RawFish, 1);
        }
        else if (trashType == TrashType.GoldenFish) {
            return new CostData(ItemType.GoldenFish, 1);
        }
        else if (trashType == TrashType.PalmLeaf) {
            // One or two leaves, since the upper bound is exclusive.
            return new CostData(ItemType.Palm_Leaf, Random.Range(1, 3));
        }
        else if (trashType == TrashType.ClownfishEgg0) {
            return new CostData(ItemType.Clownfish_Egg0, 1);
        }
        else if (trashType == TrashType.ClownfishEgg2) {
            return new CostData(ItemType.Clownfish_Egg2, 1);
        }
        else if (trashType == TrashType.Oyster) {
            int pearlChance = 5;
            // Values 0 to 99 below 5 give a 5% pearl chance; otherwise the reward is oyster meat.
            if (Random.Range(0, 100) < pearlChance) {
                return new CostData(ItemType.Pearl, 1);
            } else {
                return new CostData(ItemType.OysterMeat, 1);
            }
        }
        else if (trashType == TrashType.Starfish) {
            return new CostData(ItemType.StarfishFood, 1);
        }

        // Types with no branch here, such as BigFish, reach this point.
        Debug.LogError(trashType.ToString() + " was caught in a net, but has no reward. Code should either add a reward or make this not be catch-eable by a net. Will give 1 wood.");
        return new CostData(ItemType.Wood, 0);
    }

    private void DisableMovement() {
        isOnWaterAndCanMoveForward = false;
        if (hasRigidbody) {
            rb.linearVelocity = Vector3.zero;
            rb.isKinematic = true;

            // Pieces the player may push move to the Default layer and stay dynamic.
            if (canBeMovedByPlayer) {
                gameObject.layer = LayerMask.NameToLayer("Default");
                rb.isKinematic = false;
            }
        }
        if (meshCollider != null) {
            meshCollider.isTrigger = true;
        }

        if (animator) {
            // Jumps the animation to normalized time 0 before disabling the animator, so the piece
            // freezes at the start pose rather than mid-motion.
            animator.Play(0, -1, 0f);
            animator.enabled = false;
        }
        if (rotateScript) {
            rotateScript.enabled = false;
        }
        if (rotateScript2) {
            rotateScript2.enabled = false;
        }
    }

    public void SetIsWorldObject() {
        isWorldObj = true;
    }
}
