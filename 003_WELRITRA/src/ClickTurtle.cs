/*
 * Turns mouse clicks on this object's collider into player or enemy clicks, and ignores clicks
 * covered by UI on the masked layers. A press counts once and is throttled to 20 per second. When
 * the continuous-clicks perk has a level, holding the button also fires repeated clicks at a rate
 * read from the perk each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickTurtle : MonoBehaviour
{
    #region Parameters
    public float holdInterval = 0.1f;  
    public float maxClicksPerSecond = 20f; 
    public LayerMask whatIsUI = 5;

    private float holdTimer = 0f;  
    private float manualClickCooldown = 0f;
    private float holdClickCooldown = 0f;
    private Perk perk;

    private bool isOverUI = false; 
    #endregion

    void Start()
    {
        perk = Perks.instance.GetPerk(SkillId.Continuous_Clicks);
    }

    void Update()
    {
        bool perk_holdClick = perk.baseLevel > 0;
        // This is overwritten every frame, so the inspector value only matters until the first
        // Update.
        maxClicksPerSecond = perk.power2;

        if (manualClickCooldown > 0f) { 
            manualClickCooldown -= Time.deltaTime;
        }

        if (holdClickCooldown > 0f) { 
            holdClickCooldown -= Time.deltaTime;
        }

        bool mouseOver3D = false;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // The nearest physics hit must be this object itself, and the pointer must not be over a
        // masked UI element.
        if (Physics.Raycast(ray, out RaycastHit hit) &&
            hit.collider != null &&
            hit.collider.gameObject == this.gameObject &&
            !IsPointerOverUIObject(Input.mousePosition)) {
            mouseOver3D = true; 
        }

        if (mouseOver3D && Input.GetMouseButtonDown(0)) {
            TryManualClick();
        }

        if (mouseOver3D && Input.GetMouseButton(0) && perk_holdClick) {
            holdTimer += Time.deltaTime;
            // Hold attempts happen every holdInterval seconds but must still pass the hold
            // cooldown. With a power2 of 5 the cooldown is 0.2 s, so at the default 0.1 s interval
            // only every second attempt clicks.
            if (holdTimer >= holdInterval) {
                holdTimer = 0f;
                TryHoldClick();
            }
        } else { 
            holdTimer = 0f;
        }
    }

    private void TryManualClick() {
        float maxManualCPS = 20f;
        float manualCooldownInterval = 1f / maxManualCPS;
        if (manualClickCooldown <= 0f) {
            manualClickCooldown = manualCooldownInterval;
            Click();
        }
    }

    private void TryHoldClick() {
        // Clamping to at least 1 keeps the cooldown at one second or less, even for a zero or
        // negative perk value.
        float maxCPS = Mathf.Max(1f, maxClicksPerSecond);
        float holdCooldownInterval = 1f / maxCPS;
        if (holdClickCooldown <= 0f) {
            holdClickCooldown = holdCooldownInterval;
            Click();
        }
    }

    public bool isEnemy;
    private void Click() {
        if (isEnemy) {
            Enemy.instance.ClickedEnemy();
        } else {
            Turtle.instance.ClickedPlayer();
        }
        
    }

    bool IsPointerOverUIObject(Vector2 mousePosition) { 
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(mousePosition.x, mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        // Walks backwards so removing an entry does not shift the ones still to check.
        for (int i = results.Count - 1; i >= 0; i--) {
            if ((whatIsUI.value & (1 << results[i].gameObject.layer)) == 0) {
                results.Remove(results[i]);
            }
        }

        isOverUI = results.Count > 0;
        return isOverUI;
    }
}
