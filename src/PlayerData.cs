using InControl;

/// <summary>
/// One player's input: the keyboard mapping, plus the player's gamepad when one is connected.
/// </summary>
public class PlayerData {
    public InputAdaptor InputAdaptor { get; private set; }

    public PlayerData(int playerIndex, InputKeyboardMapping keyboardMapping) {
        InputDevice device = playerIndex < InputManager.ActiveDevices.Count ? InputManager.ActiveDevices[playerIndex] : null;
        InputAdaptor = new InputAdaptor(keyboardMapping, device);
    }
}
