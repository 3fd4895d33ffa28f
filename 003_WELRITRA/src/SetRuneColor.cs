using UnityEngine;

/// <summary>
/// Tints a rune's glow: for a buff's duration, or for good with its animation stopped (ghosts).
/// </summary>
public class SetRuneColor : MonoBehaviour
{
	public Renderer runeRenderer;
	public Animator animator;
	public Color defaultColor = Color.white;
	float durationLeft;

	/// <summary>
	/// True while no buff colour is showing.
	/// </summary>
	public bool isDefaultColor => durationLeft <= 0;

	void Awake()
	{
		if (runeRenderer == null) runeRenderer = GetComponent<Renderer>();
		if (animator == null) animator = GetComponent<Animator>();
	}

	public void SetColor(Color color, float duration)
	{
		ApplyColor(color);
		durationLeft = duration;
	}

	public void ForceSetColorAndDisableAnimator(Color color)
	{
		if (animator != null) animator.enabled = false;
		ApplyColor(color);
		durationLeft = 0;
	}

	void Update()
	{
		if (durationLeft <= 0) return;
		durationLeft -= Time.deltaTime;
		if (durationLeft <= 0) ApplyColor(defaultColor);
	}

	void ApplyColor(Color color)
	{
		if (runeRenderer != null) runeRenderer.material.color = color;
	}
}
