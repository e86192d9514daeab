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
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
	}

	[System.Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { public int sortingOrder; }
	public class CanvasGroup : Behaviour { public float alpha = 1f; public bool interactable = true, blocksRaycasts = true; }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class UIBehaviour : MonoBehaviour { }

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		Material mat;
		public virtual Material material { get { if (mat == null) mat = new Material((Shader)null) { name = "Default UI Material" }; return mat; } set { mat = value; } }
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
		public void SetAllDirty() { }
	}
	public class MaskableGraphic : Graphic { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
		public float fillAmount = 1f;
		public bool preserveAspect;
	}

	public class RawImage : MaskableGraphic { public Texture texture; }

	[System.Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1),
					disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1, fadeDuration = 0.1f };
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } }
		public void Select() { }
	}

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		[System.Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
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
		public float normalizedValue { get { return maxValue == minValue ? 0 : (current - minValue) / (maxValue - minValue); } }
	}

	public class InputField : Selectable
	{
		[System.Serializable] public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public Vector2 normalizedPosition;
		public Vector2 velocity;
	}
}
