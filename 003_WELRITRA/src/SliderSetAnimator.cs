/*
 * Drives an Animator from a slider. The value either goes to a float parameter or is used as the
 * playback position of the first state. It can also set the hour on an AtmosPad. Start records the
 * slider's first value so that the reset method can restore it.
 */
using Mewlist.MassiveClouds;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class SliderSetAnimator : MonoBehaviour
{
    public Animator animator;
    public bool useVariable;
    [ShowIf(nameof(useVariable))]
    public string variableName = "timeOfDay";

    Slider slider;

    [Header("Control Atmos")]
    public bool controlAtmos = false;
    [ShowIf(nameof(controlAtmos))]
    public AtmosPad atmosPad;
    [ShowIf(nameof(controlAtmos))]
    [Range(-1, 1)]
    public float timeOffset = 0;

    void Start()
    {
        slider = GetComponent<Slider>();
        slider.onValueChanged.AddListener(UpdateAnimator);
        defaultValueAtStart = slider.value;
        UpdateAnimator(slider.value);
    }

    void UpdateAnimator(float value)
    {
        if (useVariable)
        {
            animator.SetFloat(variableName, value);
        }
        else
        {
            // Near-zero speed keeps the animator close to the position set by Play.
            animator.speed = .01f;

            // Play is only called while the animator is active in the hierarchy.
            if (animator.gameObject.activeInHierarchy)
                animator.Play(0, -1, value);

            var paat = animator.GetComponent<PlayAnimationAtRandomTime>();
            if (paat != null)
                paat.minTime = paat.maxTime = value;
        }

        if (controlAtmos)
        {
            // Example: value 0.75 with offset 0.25 gives 0.5 × 24 = hour 12. C#'s % keeps the
            // sign, so value 0.1 gives -0.15 × 24 = -3.6.
            atmosPad.SetHour(((value - timeOffset) % 1) * 24f);
        }
    }

    float defaultValueAtStart;
    public void ResetSluderValueToDefault()
    {
        // Setting the value raises onValueChanged, which runs UpdateAnimator again.
        slider.value = defaultValueAtStart;
    }
}
