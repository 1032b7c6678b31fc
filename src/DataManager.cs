using UnityEngine;

/// <summary>
/// What the scenes hand on to each other: both players' input and their chosen classes.
/// </summary>
public class DataManager : MonoBehaviour {
    public PlayerData[] PlayerData { get; private set; } = {
        new PlayerData(0, new InputKeyboardMapping {
            LStickUp = KeyCode.W, LStickDown = KeyCode.S, LStickLeft = KeyCode.A, LStickRight = KeyCode.D,
            ButtonDown = KeyCode.F, ButtonUp = KeyCode.R, ButtonRight = KeyCode.G, Start = KeyCode.Return
        }),
        new PlayerData(1, new InputKeyboardMapping {
            LStickUp = KeyCode.UpArrow, LStickDown = KeyCode.DownArrow, LStickLeft = KeyCode.LeftArrow, LStickRight = KeyCode.RightArrow,
            ButtonDown = KeyCode.K, ButtonUp = KeyCode.I, ButtonRight = KeyCode.L, Start = KeyCode.Return
        })
    };

    /// <summary>
    /// One class name per player; empty until chosen.
    /// </summary>
    public string[] CharacterSelections { get; private set; } = new string[2];
}
