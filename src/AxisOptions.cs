/*
 * Enumerates axis options: Both, Horizontal and Vertical.
 */
using UnityEngine;

public enum AxisOptions { Both, Horizontal, Vertical}
