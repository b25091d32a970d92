// Stand-in for the third-party on-screen touch joystick. It only reports the direction the player
// drags, which the host's "touch X Y" command gives through Drag.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    private Vector2 input = Vector2.zero;

    public float Horizontal
    {
        get { return input.x; }
    }

    public float Vertical
    {
        get { return input.y; }
    }

    /// <summary>
    /// Stand-in only: the drag direction; a longer one is cut to length 1, as the handle stops at
    /// the joystick's rim.
    /// </summary>
    public void Drag(Vector2 direction)
    {
        input = direction.magnitude > 1f ? direction * (1f / direction.magnitude) : direction;
    }
}
