/*
 * Joystick kinds: Fixed, Floating and Dynamic.
 */
using UnityEngine;

public enum JoystickType { Fixed, Floating, Dynamic }
