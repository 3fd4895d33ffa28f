/*
 * At Start, logs in with the email and password set in the inspector unless a login already
 * exists. A context-menu action registers an account with the same two values.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
[RequireComponent(typeof(LoginPlayFab))]
public class AutoLoginAtStart : MonoBehaviour {
	public string email = "guest@login.example";
	public string password = "PASSWORD_PLACEHOLDER";

	private void Start() {
		if (!LoginPlayFab.isLoggedIn) {
			GetComponent<LoginPlayFab>().LoginUser(email, password);
		}
	}

	[ContextMenu("Register Account")]
	private void RegisterAcct() {
		GetComponent<LoginPlayFab>().RegisterUser(email, password);
	}
}
