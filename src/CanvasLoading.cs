using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen a level list puts up: named "Loading", it stays across the load it starts
/// (the editor for GB.Perehod "GameEditor", the game for "community"); the loaded scene sends
/// FadeOut, which fades it out and removes it.
/// </summary>
public class CanvasLoading : MonoBehaviour {

	bool fade;

	void Awake () {
		name = "Loading";
		DontDestroyOnLoad(gameObject);
		if (GB.Perehod == "GameEditor") SceneManager.LoadScene("editor");
		if (GB.Perehod == "community") SceneManager.LoadScene("game");
	}

	void FadeOut () {
		fade = true;
	}

	void Update () {
		if (!fade) return;
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.alpha -= 4f * Time.deltaTime;
		if (group.alpha <= 0f) Destroy(gameObject);
	}
}
