/*
 * Opens the sign-in panel on click. On the first click it finds LoginPlayFab and points that
 * object's optional texts at this button's label and the id text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoginButton : MonoBehaviour
{
	public TextMeshProUGUI playfabIdText;

	private LoginPlayFab loginPlayFab;

	private void Awake()
	{
		GetComponent<Button>().onClick.AddListener(ClickedBtn);
	}

	private void ClickedBtn()
	{
		if (loginPlayFab == null)
		{
			loginPlayFab = Object.FindObjectOfType<LoginPlayFab>();
			loginPlayFab.text = GetComponentInChildren<TextMeshProUGUI>();
			loginPlayFab.playfabIdText = playfabIdText;
		}
		loginPlayFab.signInPanel.OpenSignInPanel();
	}
}
