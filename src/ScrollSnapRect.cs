using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls the level list's page container (its ScrollRect's content). The lists set the page
/// height and offset; StartPage lays out the pages (page i at i heights below the first) and puts
/// the container on startingPage, and while _lerp is set the container glides to _lerpTo and _lerp
/// is cleared on arrival.
/// </summary>
public class ScrollSnapRect : MonoBehaviour {

	public static int startingPage = 0;
	public static int height;
	public static float offsetY;
	public static bool _lerp = false;
	public static Vector2 _lerpTo;
	public float decelerationRate = 10f;

	RectTransform _container;

	void Awake () {
		_container = GetComponent<ScrollRect>().content;
		_lerp = false;
	}

	/// <summary>
	/// Page 0 sits at offsetY - height, which is the first row of the list.
	/// </summary>
	void StartPage () {
		_lerp = false;
		for (int i = 0; i < _container.childCount; i++) _container.GetChild(i).localPosition = new Vector3(0, -i * height, 0);
		_container.anchoredPosition = new Vector2(0, offsetY - height + startingPage * height);
	}

	void Update () {
		if (_lerp) {
			_container.anchoredPosition = Vector2.Lerp(_container.anchoredPosition, _lerpTo, decelerationRate * Time.deltaTime);
			if (Vector2.Distance(_container.anchoredPosition, _lerpTo) < 0.25f) {
				_container.anchoredPosition = _lerpTo;
				_lerp = false;
			}
		}
	}
}
