/*
 * Assigns a keyboard key to each gamepad input: four directions on each stick, four face buttons,
 * both bumpers and triggers, and Start.
 */
using UnityEngine;

public struct InputKeyboardMapping
{
    public KeyCode LStickUp;
    public KeyCode LStickDown;
    public KeyCode LStickLeft;
    public KeyCode LStickRight;
    public KeyCode RStickUp;
    public KeyCode RStickDown;
    public KeyCode RStickLeft;
    public KeyCode RStickRight;
    public KeyCode ButtonUp;
    public KeyCode ButtonDown;
    public KeyCode ButtonLeft;
    public KeyCode ButtonRight;
    public KeyCode LeftBumper;
    public KeyCode LeftTrigger;
    public KeyCode RightBumper;
    public KeyCode RightTrigger;
    public KeyCode Start;
}
