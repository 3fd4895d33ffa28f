/*
 * Shows a perk's sprite, greyed out when the perk has no levels, and over 0.1 seconds moves it
 * from where it starts on screen to the ascend animation's screen centre while fading it out.
 * SetIcon assigns the perk. Start records the start and target positions. Update moves the icon
 * each frame and raises onReachedTarget once when it arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.EventSystems;
public class PerkIcon : MonoBehaviour
{
    [Header("UI")]
    public Image icon;
    public Material greyscaleMat;
    public Perk perk {get; private set;}
    public bool isLeveled => perk.baseLevel > 0;
    [Header("Movement and Fading")]
    public CanvasGroup canvasGroup;

    private RectTransform rectTransform;
    private Vector2 startPos;
    private Vector2 targetPos;
    public bool hasReached {get; private set;}
    
    /// <summary>
    /// Length of the move and fade in seconds; Update stops animating once elapsed reaches it.
    /// </summary>
    private float duration = .1f;
    private float elapsed;

    public System.Action<PerkIcon> onReachedTarget;

    public void SetIcon(Perk perk){
        this.perk = perk;
        icon.sprite = perk.icon;
        if(perk.baseLevel == 0){
            icon.material = greyscaleMat;
        }
    }

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        startPos = rectTransform.position;
        targetPos = AscendAnimationScene.instance.screenCenterPosition.position;

        elapsed = 0f;
    }

    void Update()
    {
        if (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / duration);

            // Move icon
            rectTransform.position = Vector2.Lerp(startPos, targetPos, t);

            // Fade opacity from 1 → 0
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, t);

            // On the frame elapsed first reaches duration, t clamps to 1. After that the outer
            // check fails, so the callback fires once.
            if(t >= 1f && !hasReached){
                onReachedTarget?.Invoke(this);
                hasReached = true;
            }
        }
    }
}
