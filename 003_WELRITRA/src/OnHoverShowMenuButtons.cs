/*
 * Sets the animator's isOpen bool to true when the pointer enters this object and to false when it
 * leaves. The animator controller decides how the menu buttons open and close.
 */
using UnityEngine;

public class OnHoverShowMenuButtons : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IEventSystemHandler, UnityEngine.EventSystems.IPointerExitHandler
{
	public Animator animator;

	public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
	{
		animator.SetBool("isOpen", true);
	}

	public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
	{
		animator.SetBool("isOpen", false);
	}
}
