using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receiver of LoginStart and ResetField, beside SelectMenu: signs in to the level server with the
/// saved login or from the login and register panels, and empties the panels' fields.
/// </summary>
public class login : MonoBehaviour {

	/// <summary>The login and password fields of the login panel, then of the register panel.</summary>
	public InputField[] fields;

	void LoginStart () {
		StartCoroutine(sign_in("login", GB.Login, GB.password, null));
	}

	/// <summary>
	/// The send button of the login and register panels: signs in or registers with the fields of the
	/// panel GB.keyboard_tip names.
	/// </summary>
	public void Send () {
		int i = GB.keyboard_tip == "login" ? 0 : 2;
		SelectMenu menu = GetComponent<SelectMenu>();
		StartCoroutine(sign_in(GB.keyboard_tip, fields[i].text, fields[i + 1].text, i == 0 ? menu.Login : menu.Register));
	}

	/// <summary>
	/// Accepted, the menu shows the login (from a panel, the login is saved and the panel closes);
	/// refused at start, GB.Login is cleared so the menu stays logged out (a server out of reach
	/// leaves it as saved); refused from a panel, the panel stays.
	/// </summary>
	IEnumerator sign_in (string page, string name, string password, GameObject panel) {
		WWWForm form = new WWWForm();
		form.AddField("login", name);
		form.AddField("password", password);
		WWW www = new WWW("http://game-levels.example/dr2/" + page + ".php", form);
		yield return www;
		if (www.text == "ok" && panel != null) {
			GB.Login = name;
			GB.password = password;
			SendMessage("SaveSetting");
			panel.SetActive(false);
		}
		if (www.text == "ok") SendMessage("LoginButton_show");
		if (www.text == "error" && panel == null) GB.Login = string.Empty;
	}

	void ResetField () {
		foreach (InputField f in fields) f.text = string.Empty;
	}
}
