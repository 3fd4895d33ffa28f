/*
 * Holding either Shift key makes the local player's third-person controller run while stamina is
 * positive and no cooldown is counting down; in the editor, running is always allowed. Running
 * while moving drains sprintStaminaCostPerSec per second. Otherwise stamina regenerates at the
 * buff manager's rate, capped at its maximum. Reaching zero starts a three-second cooldown.
 * Stamina is read and written through Game.current rather than held in this component.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class Sprinter : MonoBehaviour
{
    public float maxStamina = 100f;
    public float staminaRegen;
    public float sprintStaminaCostPerSec = 10.0f;
    private float runCooldown;
    public ThirdPersonCharacter thirdPersonCharacter;

    [Header("UI")]
    public BarScript staminaBar;

    public float stamina
    {
        get { return Game.current.stamina; }
        set { Game.current.stamina = value; }
    }

    private void Awake()
    {
        // A disabled component gets no Update calls, so the component does nothing for other
        // characters or outside the game scene.
        if (!Scenes.isGameScene || !GetComponent<Character>().isLocalPlayer)
        {
            enabled = false;
        }
    }

    private void Start()
    {
        staminaBar = UIManager.instance.staminaBar;
    }

    private void Update()
    {
        // Both values are pulled from BuffManager every frame, so inspector values for them are
        // overwritten.
        staminaRegen = BuffManager.instance.staminaRegen;
        maxStamina = BuffManager.instance.maxStamina;
        thirdPersonCharacter.isRunning = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && ((runCooldown <= 0 && stamina > 0) || Application.isEditor);

        if (thirdPersonCharacter.isRunning && thirdPersonCharacter.isMoving)
        {
            // For example, at 10 per second a full 100 stamina empties in 10 seconds, about 0.17
            // per frame at 60 frames per second.
            stamina -= Time.deltaTime * sprintStaminaCostPerSec;
            if (stamina <= 0)
            {
                // Stamina regenerates during the cooldown because running is blocked, but
                // sprinting only resumes once the three seconds have passed.
                runCooldown = 3f;
                stamina = 0;
            }
        }
        else
        {
            stamina += staminaRegen * Time.deltaTime;
            if(stamina > maxStamina)
            {
                stamina = maxStamina;
            }
        }

        if (runCooldown > 0)
        {
            runCooldown -= Time.deltaTime;
        }

        // The bar hides at full stamina or when regen is zero or less.
        staminaBar.gameObject.SetActive(stamina < maxStamina && staminaRegen > 0);
        staminaBar.setValues(stamina, maxStamina);
    }
}
