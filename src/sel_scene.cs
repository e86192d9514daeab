/*
 * Swaps the current scene for the one named in the argument.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class sel_scene : MonoBehaviour {

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        
    }
}
