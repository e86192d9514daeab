using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level name keyboard beside Draw_my, shown with KeyboardGroup for GB.keyboard_tip ("create
/// level", "rename level" or "duplicate level"): typed text builds the name, Backspace takes back,
/// Return applies it. Spaces are stored as underscores.
/// </summary>
public class Keyboard : MonoBehaviour {

	public GameObject KeyboardGroup;
	public Text Tip;
	public Text Name;

	string levels;

	/// <summary>
	/// Draw_my opens the keyboard for a new level without this message, so it is shown here once.
	/// </summary>
	void Start () {
		levels = Application.persistentDataPath + "/levels/";
		TipKeyboard();
	}

	/// <summary>
	/// Shows the tip and an empty name.
	/// </summary>
	void TipKeyboard () {
		Tip.text = GB.keyboard_tip;
		Name.text = string.Empty;
	}

	void Update () {
		if (!KeyboardGroup.activeSelf) {
			return;
		}
		foreach (char c in Input.inputString) {
			if (!char.IsControl(c)) {
				Name.text += c;
			}
		}
		if (Input.GetKeyDown(KeyCode.Backspace) && Name.text.Length > 0) {
			Name.text = Name.text.Substring(0, Name.text.Length - 1);
		}
		if (Input.GetKeyDown(KeyCode.Return)) {
			Apply(Name.text.Replace(' ', '_'));
		}
	}

	/// <summary>
	/// An empty name, or one already in levels/, is refused and the keyboard stays.
	/// </summary>
	void Apply (string name) {
		if (name == string.Empty || File.Exists(levels + name)) {
			return;
		}
		string old = levels + GB.LevelName;
		if (GB.keyboard_tip == "rename level") {
			File.Move(old, levels + name);
			if (File.Exists(old + ".jpg")) File.Move(old + ".jpg", levels + name + ".jpg");
		} else if (GB.keyboard_tip == "duplicate level") {
			SendMessage("cancel_select_object");
			GetComponent<Draw_my>().Save();
			File.Copy(old, levels + name);
			if (File.Exists(old + ".jpg")) File.Copy(old + ".jpg", levels + name + ".jpg");
		}
		GB.LevelName = name;
		if (GB.keyboard_tip == "create level") {
			GetComponent<Draw_my>().Save();
		}
		KeyboardGroup.SetActive(false);
		SendMessage("Delete_blur");
	}
}
