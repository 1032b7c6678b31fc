using UnityEngine;

/// <summary>
/// Holds the managers that live across scenes; made on first use and kept on every scene load.
/// </summary>
public class GameManagers : MonoBehaviour {
    private static GameManagers _instance;

    public SoundManager SoundManager { get; private set; }
    public DataManager DataManager { get; private set; }

    public static GameManagers Instance {
        get {
            if (_instance == null) {
                GameObject managers = new GameObject("GameManagers");
                DontDestroyOnLoad(managers);
                _instance = managers.AddComponent<GameManagers>();
                _instance.SoundManager = managers.AddComponent<SoundManager>();
                _instance.DataManager = managers.AddComponent<DataManager>();
            }
            return _instance;
        }
    }
}
