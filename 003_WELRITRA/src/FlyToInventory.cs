/*
 * Moves a pooled icon toward a target every frame and returns it to ObjectPool on arrival. An
 * Initialize overload or InitializeSparkle sets the icon and flags first. AfterInitialize then
 * picks the target: the orb when flyToOrb is set, otherwise a DanceParty bar, otherwise the
 * inventory button, unless a world position was given. OnEnable clears the flags, so a reused
 * object doesn't keep the previous flight's kind of target.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyToInventory : MonoBehaviour
{
    public Image icon;
    [Tooltip("Speed in pixels per second.")]
    public float speed = 2500;
    private Vector3 target;
    public bool flyToOrb;
    bool isTargetingWorldPosition;
    bool isTargetPlayerBar;
    bool isTargetEnemyBar;

    private void OnEnable()
    {
        isTargetPlayerBar = isTargetEnemyBar = isTargetingWorldPosition = false;

    }

    /// <summary>
    /// Done at the end of the Initialize functions to check if the target is the orb UI.
    /// </summary>
    private void AfterInitialize()
    {
        if (flyToOrb)
        {
            // Fly to orb
            target = GameObject.Find("OrbUI").transform.localPosition;
            return;
        }
        if (isTargetPlayerBar)
        {
            target = Singleton<DanceParty>.instance.bar1.transform.localPosition;
            return;
        }
        if (isTargetEnemyBar)
        {
            target = Singleton<DanceParty>.instance.bar2.transform.localPosition;
            return;
        }        
        if (!isTargetingWorldPosition)
        {
            target = UIManager.instance.inventoryButton.transform.localPosition;
        }
    }

    public void Initialize(ItemType itemType, float speed)
    {
        icon.sprite = (Inventory.instance.getItemData(itemType)).icon;
        this.speed = speed;
        AfterInitialize();
    }

    /// <summary>
    /// The flag is set before the inner Initialize, so the AfterInitialize inside it leaves target
    /// alone. The final AfterInitialize still lets flyToOrb replace the world position.
    /// </summary>
    public void Initialize(ItemType itemType, float speed, Vector3 targetWorldPosition)
    {
        isTargetingWorldPosition = true;
        Initialize(itemType, speed);
        target = targetWorldPosition;
        AfterInitialize();
    }

    public void InitializeSparkle(bool moveTowardPlayerBar)
    {
        // True aims at bar1 and false at bar2.
        this.isTargetPlayerBar = moveTowardPlayerBar;
        this.isTargetEnemyBar = !moveTowardPlayerBar;
        this.icon.sprite = Singleton<DanceParty>.instance.pointsIcon;        
        AfterInitialize();        
    }

    /// <summary>
    /// Uses unscaled time, so the icon still moves while Time.timeScale is 0. At 2500 per second
    /// and 60 fps each step is about 41.7. Arrival is a squared distance of 0.1, which is about
    /// 0.32 units.
    /// </summary>
    void Update()
    {
        if (isTargetingWorldPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.unscaledDeltaTime);
            if ((transform.position - target).sqrMagnitude <= 0.1f)
            {
                ObjectPool.instance.PoolObject(gameObject);
            }
        }
        else
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.unscaledDeltaTime);
            if ((transform.localPosition - target).sqrMagnitude <= 0.1f)
            {
                ObjectPool.instance.PoolObject(gameObject);
            }
        }
    }
}
