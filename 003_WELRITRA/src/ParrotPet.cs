using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Demo class to have the pet parrot follow player and sit on player's shoulder when player stops.
/// Not to be confused with ParrotAi.
/// </summary>
public class ParrotPet : MonoBehaviour
{
    public ThirdPersonCharacter tps;
    [Tooltip("If false, the parrot will always perch on shoulder. True by default.")]
    public bool canFly = true;
    [Tooltip("If false, it will never try to land on your shoulder and always remains airborne. True by default.")]
    public bool canLandOnShoulder = true;
    /// <summary> If parrot is in flight </summary>
    public bool isFlying;
    /// <summary> If parrot is in flight and is moving toward the player </summary>
    public bool isMovingTowardPlayer;
    public Sprite icon{ get; private set; }
    /// <summary>
    /// Both distances are overwritten by UpdateSkin from petType.
    /// </summary>
    float minDistToPlayer = 0.1f;
    float maxDistToPlayer = 0.3f;
    /// <summary>parrot will hover x meters above character's feet</summary>
    [Tooltip("parrot will hover x meters above character's feet")]
    public float height = 1;
    float baseSpeed = 1.6f;
    float speed = 1;
    float rotateSpeed = 10;
    Transform shoulderJoint;

    [Header("Visuals")]
    public GameObject[] birdObjs;
    public Sprite[] icons;
    /// <summary>
    /// The cast value of petType indexes both birdObjs and icons, so those arrays must follow the
    /// enum order.
    /// </summary>
    public PetType petType; // 0 = none, 1 = kewi bird, 2 = parrot, 3 = golden parrot.
    private Animator[] animators;

    Vector3 originalLocalPos;
    Quaternion originalRotation;

    [Header("Debugging")]
    public bool debugLog;


    private void Reset()
    {
        tps = GetComponentInParent<ThirdPersonCharacter>();

    }
    public void UpdateSkin() {
        if (Game.current == null) Debug.LogError("ParrotPet.cs: Game.current is null. Is player in a test scene?");


        if (petType == PetType.None) 
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            int i=0;
            foreach (GameObject birdObj in birdObjs)
            {
                // Only the object whose index equals the pet type is shown; index 0 is never shown
                // while a pet is active.
                birdObj.SetActive((int)petType == i);
                i++;
            }
        }
        // Worked example: KewiBird (1) gives speed 1.5 and distances 0.1; a type of 3 gives speed
        // 1.3 and distances 0.5.
        speed = baseSpeed - ((int)petType) * 0.1f;
        minDistToPlayer = 0.1f + (((int)petType) - 1) * 0.2f;
        maxDistToPlayer = 0.1f + (((int)petType) - 1) * 0.2f;
        // Only the kewi bird perches; every other type stays airborne.
        canLandOnShoulder = petType == PetType.KewiBird;
    }
    void Awake()
    {
        if (Main.instance.gameData.hasBirdPets)
        {
            gameObject.SetActive(false); // obsolote story mode, birds as pets
        }
        if (tps == null) {
            gameObject.SetActive(false); // if Demo Player doesn't have following script
        }
        // Read before the pet is unparented, so the shoulder is still reachable after flying off.
        shoulderJoint = transform.parent; // the joint that this script is attached to
        animators = GetComponentsInChildren<Animator>(true);
        originalLocalPos = this.transform.localPosition;
        originalRotation = this.transform.localRotation;
    }

    void Start()
    {
        if (!canLandOnShoulder) {
            RandomizePositionAndResetRotation();
        }
    }

    public void RandomizePositionAndResetRotation() {
        Vector3 newTransformPosition = transform.position + Random.insideUnitSphere * 0.2f + new Vector3(0f, 0.3f, 0f);
        transform.position = newTransformPosition;
        transform.rotation = Quaternion.identity;
    }
    
    void Update()
    {
        if (tps.isMoving || !canLandOnShoulder)
        {
            if (!isFlying && canFly)
            {
                if (debugLog) print ("Fly");
                isFlying = true;
                transform.SetParent(null);
                
                // reset euler angles so the pet doesn't fly sideways
                Vector3 euler = this.transform.eulerAngles;
                // Only pitch and roll are cleared; yaw is kept.
                euler.z = euler.x = 0f;
                this.transform.eulerAngles = euler;
            }
        }
        
        // While perching the threshold shrinks to 0.01 so the bird settles right onto the shoulder
        // joint.
        finalMinDistToPlayer = (tps.isMoving || !canLandOnShoulder) ? minDistToPlayer : 0.01f; // set a smaller distance if it stops so the parrot can get to the shoulder
        
        if (isFlying)
        {
            // follow player in flight
            if (tps.isMoving || !canLandOnShoulder)
            {
                target = tps.transform.position;
                target.y += height;   
            }
            else
            {
                target = shoulderJoint.position;
            }
            
            var sqrDistanceToCharacter = (transform.position - target).sqrMagnitude;
            // Once set, the flag stays true until one of the checks below clears it, so the bird
            // keeps closing in rather than stopping at maxDist.
            if (sqrDistanceToCharacter > maxDistToPlayer * maxDistToPlayer || !tps.isMoving) // when parrot too far from character or character stopped, fly closer or perch
            {
                isMovingTowardPlayer = true;
            }
            
            if (sqrDistanceToCharacter <= finalMinDistToPlayer * finalMinDistToPlayer) // low enough and close enough to the player, stop flying closer
            {
                isMovingTowardPlayer = false;
            }
            // This runs after the distance check, so being below the target always wins and keeps
            // the bird moving.
            if (this.transform.position.y < target.y) // when parrot too low
            {
                isMovingTowardPlayer = true;
            }
            
            if (isMovingTowardPlayer) // fly closer
            {
                this.transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                
                // level out the new rotation so the pet doesn't fly sideways
                
                if (target != this.transform.position)
                {
                    Quaternion newRotation = Quaternion.LookRotation((target - this.transform.position).normalized);
                    // Zeroing quaternion components directly and not renormalizing; Lerp
                    // normalizes its result.
                    newRotation.x = newRotation.z = 0f; // level the rotation
                    this.transform.rotation = Quaternion.Lerp(this.transform.rotation, newRotation, Time.deltaTime * rotateSpeed); // lerp to look at target, slowly
                }
                
                // check target
                if ((this.transform.position - target).sqrMagnitude <= finalMinDistToPlayer * finalMinDistToPlayer) // close enough to target
                {
                    ReachedTarget();
                }
            }
        }

        // update animation
        // play flying animation
        foreach (var animator in animators)
        {
            // Only active models are updated, since inactive animators don't take parameter
            // changes.
            if (animator.gameObject.activeInHierarchy) animator.SetBool("isFlying", isFlying);            
        }
    }   

    Vector3 target;
    float finalMinDistToPlayer;

    void ReachedTarget()
    {
        if (!tps.isMoving && isFlying && canLandOnShoulder)
        {
            SitOnPlayerShoulder();
        }
    }

    void SitOnPlayerShoulder()
    {
        if (debugLog) print ("sit on shoulder");
        this.transform.SetParent(shoulderJoint);
        this.transform.localPosition = originalLocalPos;
        this.transform.localRotation = originalRotation;
        isFlying = false;
    }

    public void SetPetType(PetType petType) {
        this.petType = petType;
        icon = icons[(int)petType];
        UpdateSkin();
    }
}
