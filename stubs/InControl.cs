// Stand-in for the InControl input library: no gamepad is connected here, so ActiveDevices is empty.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl {
    public enum InputControlType {
        Start, Action1, Action2, Action4, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight
    }

    public class InputControl {
        public bool IsPressed;
        public bool WasPressed;
        public static implicit operator bool(InputControl control) { return control.IsPressed; }
    }

    public class InputDevice {
        private readonly Dictionary<InputControlType, InputControl> _controls = new Dictionary<InputControlType, InputControl>();

        /// <summary>
        /// Unlike InControl, no hardware updates these controls: each is made unpressed on first
        /// request.
        /// </summary>
        public InputControl GetControl(InputControlType controlType) {
            if (!_controls.ContainsKey(controlType)) {
                _controls[controlType] = new InputControl();
            }
            return _controls[controlType];
        }
    }

    public static class InputManager {
        public static ReadOnlyCollection<InputDevice> ActiveDevices { get; } = new List<InputDevice>().AsReadOnly();
    }
}
