/*
 * Reports a start press: any active controller's Start control reading as pressed, or the Return
 * key going down this frame.
 */
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneDirector : MonoBehaviour {
    protected bool CheckStartPressed() {
        var inputDevices = InputManager.ActiveDevices;
        foreach (InputDevice inputDevice in inputDevices) {
            if (inputDevice.GetControl(InputControlType.Start)) {
                return true;
            }
        }
        if (Input.GetKeyDown(KeyCode.Return)) {
            return true;
        }
        return false;
    }
}
