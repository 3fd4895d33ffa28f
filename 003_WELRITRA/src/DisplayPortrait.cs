/*
 * Shows the shared TakePortrait.portraitSprite in an Image, first after the end of the first
 * frame, then from Update whenever that sprite differs from currentPortraitSprite.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DisplayPortrait : MonoBehaviour
{
	public Image portraitImg;

	private Sprite currentPortraitSprite;

	private void Reset()
	{
		portraitImg = GetComponent<Image>();
	}

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		portraitImg.sprite = TakePortrait.portraitSprite;
	}

	private void Update()
	{
		if (currentPortraitSprite != TakePortrait.portraitSprite)
		{
			portraitImg.sprite = TakePortrait.portraitSprite;
		}
	}
}
