using InControl;
using UnityEngine;

/// <summary>
/// Reads a player's keyboard keys and gamepad as one controller; Direction.None means no input.
/// </summary>
public class InputAdaptor {
    private InputKeyboardMapping _keys;
    private InputDevice _device;

    public InputAdaptor(InputKeyboardMapping keys, InputDevice device) {
        _keys = keys;
        _device = device;
    }

    /// <summary>
    /// The face button pressed this frame, by its place: Down is action, Up special, Right super.
    /// </summary>
    public Direction FaceButton {
        get {
            if (WasPressed(_keys.ButtonDown, InputControlType.Action1)) {
                return Direction.Down;
            } else if (WasPressed(_keys.ButtonUp, InputControlType.Action4)) {
                return Direction.Up;
            } else if (WasPressed(_keys.ButtonRight, InputControlType.Action2)) {
                return Direction.Right;
            }
            return Direction.None;
        }
    }

    /// <summary>
    /// The direction the left stick is held in.
    /// </summary>
    public Direction LeftStick {
        get {
            if (IsPressed(_keys.LStickUp, InputControlType.LeftStickUp)) {
                return Direction.Up;
            } else if (IsPressed(_keys.LStickDown, InputControlType.LeftStickDown)) {
                return Direction.Down;
            } else if (IsPressed(_keys.LStickLeft, InputControlType.LeftStickLeft)) {
                return Direction.Left;
            } else if (IsPressed(_keys.LStickRight, InputControlType.LeftStickRight)) {
                return Direction.Right;
            }
            return Direction.None;
        }
    }

    private bool WasPressed(KeyCode key, InputControlType control) {
        return Input.GetKeyDown(key) || (_device != null && _device.GetControl(control).WasPressed);
    }

    private bool IsPressed(KeyCode key, InputControlType control) {
        return Input.GetKey(key) || (_device != null && _device.GetControl(control));
    }
}
