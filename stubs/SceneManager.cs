// Stand-in for Unity's UnityEngine.SceneManagement: a load applies at the end of the frame, removes
// every object not kept by DontDestroyOnLoad and calls the host's builder for that scene's name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // Stand-in only: what each scene holds, built by the host; a name without one loads empty.
        public static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static string _pendingScene;

        // Stand-in only: the name of the scene last loaded.
        public static string activeSceneName { get; private set; }

        public static void LoadScene(string sceneName) { _pendingScene = sceneName; }

        internal static void ApplyPendingLoad() {
            if (_pendingScene == null) {
                return;
            }
            activeSceneName = _pendingScene;
            _pendingScene = null;
            foreach (GameObject go in GameObject.live.ToArray()) {
                if (go.transform.parent == null && !go.keptOnLoad) {
                    go.DestroyNow(true);
                }
            }
            if (sceneBuilders.TryGetValue(activeSceneName, out Action build)) {
                build();
            }
        }
    }
}
