/*
 * Plays press and release scale animations on a UI element through its Animator. They play only
 * when ButtonAnim allows it, the Button is interactable or absent, and the Animator is enabled.
 * init runs lazily so disableScaling and enableScaling work before Awake, and it fixes canScale at
 * that first run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public enum ButtonAnim {

        none, scale, scalePCOnly, scaleMobileOnly

    }
    public ButtonAnim buttonAnim = ButtonAnim.scale;

    Button button;
    Animator animator;
    bool initialized;

    bool canScale;

    void Awake()
    {

        init();

    }

    void init()
    {

        if (!initialized) {

			button = GetComponent<Button>();
			animator = GetComponent<Animator>();

			initialized = true;

			canScale = buttonAnim == ButtonAnim.scale ||
					( buttonAnim == ButtonAnim.scaleMobileOnly && isMobile() ) ||
					( buttonAnim == ButtonAnim.scalePCOnly && !isMobile() );

		}

	}

	/// <summary>
	/// Returns false, so scaleMobileOnly never scales and scalePCOnly always does.
	/// </summary>
	bool isMobile() {

		return false;

	}

	public void disableScaling() {

		init();
		animator.enabled = false;
		// Disabling the Animator can leave it mid-animation, so the scale is reset by hand.
		transform.localScale = new Vector3( 1, 1, 1 );

	}

	public void enableScaling() {

		init();
		animator.enabled = true;

	}

	public void OnPointerDown(PointerEventData eventData)
    {

        if ( canScale && buttonInteractableOrNonExists() && animator.enabled )
        {

            animator.Play("ButtonScaleDown");

        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {

        if ( canScale && buttonInteractableOrNonExists() && animator.enabled )
        {

            animator.Play("ButtonScaleUp");

        }

    }

    void OnDisable()
    {

        // Deactivating mid-press could leave the shrunken scale; only the plain scale mode resets
        // it here.
        if (buttonAnim == ButtonAnim.scale)
        {

            transform.localScale = Vector3.one;

        }

    }

    bool buttonInteractableOrNonExists()
    {

        if (button == null)
        {

            return true;

        }
        else if (button.interactable && button.enabled)
        {

            return true;

        }

        return false;

    }

}
