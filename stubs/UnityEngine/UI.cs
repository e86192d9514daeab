// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events), kept as data: Text,
// Image, Button with its onClick, Slider whose value fires onValueChanged, ColorBlock. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[System.Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	[System.Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { public int sortingOrder; }
	public class CanvasGroup : Behaviour { public float alpha = 1f; }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		Material mat;
		public virtual Material material { get { if (mat == null) mat = new Material((Shader)null) { name = "Default UI Material" }; return mat; } set { mat = value; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	[System.Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor;
	}

	public class Selectable : MonoBehaviour
	{
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1) };
	}

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[System.Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		/// <summary>
		/// Changing these leaves the value unclamped here, while Unity clamps it to the new range.
		/// </summary>
		public float minValue = 0f, maxValue = 1f;
		public bool wholeNumbers;
		float current;
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}
}
