/*
 * Advances the run's distance each frame while the turtle can move, and shows it with the speed
 * and a popup holding the furthest and jetpack distances. Movement also updates the furthest and
 * lifetime records, fires companion milestone callbacks the first time 50.2, 101 and 201 metres
 * are passed, fills a 50 m progress bar, and converts whole metres travelled into gold. The
 * jetpack line is cached and rebuilt only when Perks raises onLevelUpSpell, subscribed in Start
 * and removed in OnDestroy.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DistanceText : MonoBehaviour
{
    public TMP_Text text;
    public TMP_Text speedText;
    public PopupScript popupScript;
    public float speedMultiplier = 1.0f;
    public WaterAnimator waterAnimator;
    public Image arrowRight;
    public BarScript progressBar;

    private string jetpackText;

    /// <summary>
    /// Fractional metres not yet paid out as gold; GainGoldForDistanceTravelled spends only the
    /// whole part.
    /// </summary>
    private float distanceAccumulator;

    private void Reset()
    {
        text = GetComponent<TMP_Text>();
    }

    private void Start()
    {
        Perks.instance.onLevelUpSpell += UpdateJetpackText;
        UpdateJetpackText();
    }

    private void UpdateJetpackText()
    {
        var distSpecialSpell = Turtle.instance.jetpackDistance;
        // With no jetpack distance the line is empty, so the popup shows only the furthest
        // distance.
        if (distSpecialSpell > 0)
        {
            jetpackText = "\n<color=grey>" + string.Format(LoadMessageStrings.GetKey("Jetpack distance: {0}m"), "<b><color=white>" + Game.ConvertToString((double)distSpecialSpell) + "</color></b>") + "</color>";
        }
        else
        {
            jetpackText = "";
        }
    }

    private void Update()
    {
        popupScript.title = LoadGeneralStrings.GetKey("Distance");
        popupScript.body = "<color=grey>" + LoadGeneralStrings.GetKey("Furthest:") + "</color> <b>" + Game.ConvertToString(Game.current.furthestDistance) + "m</b>" + jetpackText;

        if (Game.current.distance < 100)
        {
            text.text = Game.ConvertToString(Game.current.distance, true, false, 2) + " m";
        }
        else
        {
            text.text = Game.ConvertToString(Game.current.distance) + " m";
        }
        speedText.text = LoadGeneralStrings.GetKey("Speed") + ": " + Game.ConvertToString(Turtle.instance.moveSpeed, 3) + "m/s";

        text.color = Game.current.isWalking ? Color.white : new Color(1, 0.7f, 0.7f);//#FFB2B273

        // && binds tighter than ||, so movement stops on fighting, on death, or when neither
        // walking nor flying; flying keeps movement going without walking.
        if (Turtle.instance.isFighting || !Turtle.instance.hpBar.isAlive || !Game.current.isWalking && !Turtle.instance.isFlying)
        {
            waterAnimator.ySpeed = 0;
            arrowRight.gameObject.SetActive(false);

            Toolbox.instance.environmentManager.SetCanMove(false);

            Turtle.instance.isMoving = false;
        }
        else
        {
            // Distance is speed times frame time, e.g. 5 m/s over a 0.02 s frame adds 0.1 m.
            float distanceTravelled = Time.deltaTime * Turtle.instance.moveSpeed;
            Game.current.IncreaseDistance(distanceTravelled);
            distanceAccumulator += distanceTravelled;

            Toolbox.instance.environmentManager.SetCanMove(true);

            waterAnimator.ySpeed = -0.01f * speedMultiplier;
            arrowRight.gameObject.SetActive(true);

            if (Game.current.distance > Game.current.furthestDistance)
            {
                float prevFurthestDist = Game.current.furthestDistance;

                Game.current.furthestDistance = Game.current.distance;

                // Each milestone fires once, on the frame the record first crosses its threshold,
                // since it needs the previous record below and the new one at or above.
                if (prevFurthestDist < 50.2f && Game.current.furthestDistance >= 50.2f)
                {
                    UIManager.instance.companionHiredUi.Reached50m();
                }

                if (prevFurthestDist < 101 && Game.current.furthestDistance >= 101)
                {
                    UIManager.instance.companionHiredUi.OnBossDungeonUnlocked();
                }

                if (prevFurthestDist < 201 && Game.current.furthestDistance >= 201)
                {
                    UIManager.instance.companionHiredUi.OnFishingUnlocked();
                }
            }

            if (Game.current.distance > Game.current.furthestDistanceLifetime)
            {
                Game.current.furthestDistanceLifetime = Game.current.distance;
            }

            // Wraps every 50 m, e.g. 123 m shows 23 of 50.
            progressBar.setValues(Game.current.distance % 50, 50);

            Turtle.instance.isMoving = true;

            GainGoldForDistanceTravelled();
        }

        // Counted whenever not walking, including while flying.
        if (!Game.current.isWalking)
        {
            Game.current.durationNotMovingThisRun += Time.deltaTime;
        }
    }

    private void GainGoldForDistanceTravelled()
    {
        // Example: an accumulator of 2.7 with cardsTaken[0] of 4 pays 2 × 12 = 24 gold and keeps
        // 0.7 for later frames; whole metres are consumed even when the rate is zero.
        int distanceTravelled = (int)distanceAccumulator;
        int goldPerDistanceTravelled = 3 * Game.current.cardsTaken[0];
        if (distanceTravelled > 0)
        {
            Game.current.gold += distanceTravelled * goldPerDistanceTravelled;

            distanceAccumulator -= distanceTravelled;
        }
    }

    private void OnDestroy()
    {
        Perks.instance.onLevelUpSpell -= UpdateJetpackText;
    }
}
