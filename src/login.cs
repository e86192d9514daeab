using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receiver of LoginStart and ResetField, beside SelectMenu: signs in to the level server with the
/// saved login, and empties the fields of the login and register panels.
/// </summary>
public class login : MonoBehaviour {

	/// <summary>The login and password fields of the login and register panels.</summary>
	public InputField[] fields;

	void LoginStart () {
		StartCoroutine(sign_in());
	}

	/// <summary>
	/// Accepted, the menu shows the login; refused, GB.Login is cleared so the menu stays logged out
	/// (a server out of reach leaves it as saved).
	/// </summary>
	IEnumerator sign_in () {
		WWWForm form = new WWWForm();
		form.AddField("login", GB.Login);
		form.AddField("password", GB.password);
		WWW www = new WWW("http://game-levels.example/dr2/login.php", form);
		yield return www;
		if (www.text == "ok") SendMessage("LoginButton_show");
		if (www.text == "error") GB.Login = string.Empty;
	}

	void ResetField () {
		foreach (InputField f in fields) f.text = string.Empty;
	}
}
