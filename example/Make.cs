// Small builders the scene builders share: objects under a parent, UI elements, buttons wired to a
// method as the scenes wire them in the inspector.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static class Make
	{
		public static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			GameObject g = new GameObject(name, components);
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}
		public static T Add<T>(string name, Transform parent) where T : Component
		{
			return Obj(name, parent).AddComponent<T>();
		}
		public static GameObject Ui(string name, Transform parent)
		{
			GameObject g = Obj(name, parent);
			g.AddComponent<RectTransform>();
			return g;
		}
		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Ui(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}
		public static Image Image(string name, Transform parent)
		{
			return Ui(name, parent).AddComponent<Image>();
		}
		public static Button Button(string name, Transform parent, UnityAction onClick = null)
		{
			GameObject g = Ui(name, parent);
			g.AddComponent<Image>();
			Button b = g.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}
		public static Slider Slider(string name, Transform parent, float min, float max)
		{
			GameObject g = Ui(name, parent);
			Slider s = g.AddComponent<Slider>();
			s.minValue = min;
			s.maxValue = max;
			return s;
		}
		/// <summary>
		/// The popup's panel (hidden) under parent with its Text and three Buttons, each with a Text label, and
		/// the show_popup receiver on owner wired to them: left and middle close, right answers.
		/// </summary>
		public static popup Popup(GameObject owner, Transform parent)
		{
			popup p = owner.AddComponent<popup>();
			p.panel = Ui("Popup", parent);
			p.text = Text("PopupText", p.panel.transform);
			p.left = Button("PopupLeft", p.panel.transform, p.close);
			p.middle = Button("PopupMiddle", p.panel.transform, p.close);
			p.right = Button("PopupRight", p.panel.transform, p.answer);
			foreach (Button b in new[] { p.left, p.middle, p.right }) Text("Text", b.transform);
			p.panel.SetActive(false);
			return p;
		}
	}
}
