/*
 * Forwards pointer down and up on this element to the parent load-game button's enter and exit
 * handlers; the parent is found on editor Reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LoadButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public LoadGameButton lgb;

	private void Reset()
	{
		lgb = GetComponentInParent<LoadGameButton>(); 
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		lgb.OnPointerEnter();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		lgb.OnPointerExit();
	}
}
