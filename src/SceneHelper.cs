/*
 * Loads a scene by name through SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

public static class SceneHelper {
    public static void OpenScene(string sceneName) {
        SceneManager.LoadScene(sceneName);
    }
}
