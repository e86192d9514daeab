using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receiver of show_popup, beside each sender. The scene builds the panel with its Text and three
/// Buttons, wires them here, and wires the left and middle buttons to close and the right one to
/// answer.
/// </summary>
public class popup : MonoBehaviour {

	/// <summary>The panel holding the rest; hidden until show_popup.</summary>
	public GameObject panel;
	/// <summary>Shows the message.</summary>
	public Text text;
	/// <summary>The three answers, each labelled by a Text child.</summary>
	public Button left;
	public Button middle;
	public Button right;

	/// <summary>
	/// p is {message, left, middle, right}; a button shows only when its label is not empty.
	/// </summary>
	void show_popup (object[] p) {
		panel.SetActive(true);
		text.text = (string)p[0];
		Label(left, (string)p[1]);
		Label(middle, (string)p[2]);
		Label(right, (string)p[3]);
	}

	void Label (Button b, string label) {
		b.gameObject.SetActive(!string.IsNullOrEmpty(label));
		if (b.gameObject.activeSelf) b.GetComponentInChildren<Text>().text = label;
	}

	/// <summary>
	/// Hides the panel and takes away the blur of whatever sits beside it.
	/// </summary>
	public void close () {
		panel.SetActive(false);
		SendMessage("Delete_blur", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The right answer to the question on show: closes, then carries out that question's answer,
	/// chosen by the message.
	/// </summary>
	public void answer () {
		close();
		if (text.text == "Are you sure want to remove this level?") remove_level();
		if (text.text == "Are you sure want to upload this level?") StartCoroutine(community("upload.php"));
		if (text.text == "Are you sure want to remove level from community?") StartCoroutine(community("delete.php"));
	}

	/// <summary>
	/// Deletes the editor's level file and its picture, then leaves through Draw_my.del_level.
	/// </summary>
	void remove_level () {
		string level = Application.persistentDataPath + "/levels/" + GB.LevelName;
		File.Delete(level);
		File.Delete(level + ".jpg");
		SendMessage("del_level");
	}

	/// <summary>
	/// Uploads the level GB.LevelName (its file and preview) as GB.Login's, or removes it from the
	/// server and then sends Exit (GameUI beside it).
	/// </summary>
	IEnumerator community (string action) {
		WWWForm form = new WWWForm();
		form.AddField("login", GB.Login);
		form.AddField("password", GB.password);
		form.AddField("name", GB.LevelName);
		string file = Application.persistentDataPath + "/levels/" + GB.LevelName;
		if (action == "upload.php") {
			form.AddBinaryData("level", File.ReadAllBytes(file));
			if (File.Exists(file + ".jpg")) form.AddBinaryData("image", File.ReadAllBytes(file + ".jpg"));
		}
		WWW www = new WWW("http://game-levels.example/dr2/" + action, form);
		yield return www;
		print(action + " " + (www.error ?? www.text));
		if (action == "delete.php") SendMessage("Exit");
	}
}
