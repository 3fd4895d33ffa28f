/*
 * Filters the research tree by name as the search text changes, fading out non-matching buttons
 * and all branches. When exactly one button matches, it scrolls the tree content each frame until
 * that button is near a target position. The search is cleared whenever the object is enabled.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class SearchResearch : MonoBehaviour
{
	public ResearchPanel rm;

	public TMP_InputField inputField;

	[Header("Auto Scroll Animation")]
	[Tooltip("At value of 500, stop scrolling when within 500 pixels range of center target position, so it doesnt jitter.")]
	public float bufferPixels = 500;
	public RectTransform searchResultTargetPos;
	public RectTransform content;
	[Tooltip("At value of 1000, scrolls 1000 pixels left/right per second when scrolling.")]
	public float autoScrollSpeed = 1000;

	private ResearchButton resultButton;
	private bool scrollToResult;

	private void Start()
	{
		inputField.onValueChanged.AddListener(UpdateSearch);
	}

	private void OnEnable() 
	{
		ResetSearch();
	}

	public void UpdateSearch(string text)
	{
		int count = 0;
		// Matching is a case-insensitive substring test, so empty text matches every button;
		// resultButton keeps the last match found.
		foreach (ResearchButton research in rm.researchButtons)
		{
			// set transparency
			if (research.data.displayName.ToLower().Contains(text.ToLower()))
			{
				research.SetAlpha(1);
				resultButton = research;
				count++;
			}
			else
			{
				research.SetAlpha(0.05f);
			}

			// fade branches while searching
			float branchAlpha = 1;
			// Branches and line renderers fade whenever any search text is present, even on
			// matching buttons.
			if (text != "")
			{
				branchAlpha = 0.05f;
			}
			foreach (Image branch in research.branches)
			{
				Color branchColor = branch.color;
				branchColor.a = branchAlpha;
				branch.color = branchColor;
			}
			foreach (UILineRenderer lineRenderer in research.lineRenderers)
			{
				Color lineColor = lineRenderer.color;
				lineColor.a = branchAlpha;
				lineRenderer.color = lineColor;
			}
		}

		// Auto-scroll runs only for a single match; empty text matches every button, so it stays
		// off unless there is only one.
		scrollToResult = count == 1;
	}

	private void Update()
	{
		if (scrollToResult)
		{
			Vector3 updatedPosition;
			// if result is left to center pos
			if (resultButton.transform.position.x < searchResultTargetPos.transform.position.x - bufferPixels)
			{
				// ... then scroll to the left (increment x pos)
				updatedPosition = content.transform.localPosition;
				updatedPosition.x += Time.deltaTime * autoScrollSpeed;
				content.transform.localPosition = updatedPosition;
			}
			// if result is right to center pos
			else if (resultButton.transform.position.x > searchResultTargetPos.transform.position.x + bufferPixels)
			{
				// ... then scroll to the right (decrement x pos)
				updatedPosition = content.transform.localPosition;
				updatedPosition.x -= Time.deltaTime * autoScrollSpeed;
				content.transform.localPosition = updatedPosition;
			}
		}
	}

	private void ResetSearch()
	{
		// Clearing a non-empty field fires onValueChanged, so UpdateSearch runs with empty text
		// and restores full alpha on every button and branch.
		inputField.text = "";
	}
}
