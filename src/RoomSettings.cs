using UnityEngine;

/// <summary>
/// One in each room: when the room starts, it gives the player the room's corners and plays the
/// room's music.
/// </summary>
public class RoomSettings : MonoBehaviour
{
    public Vector3 bottomLeft;
    public Vector3 topRight;
    public AudioClip musicToPlay;

    void Start()
    {
        PlayerController.instance.SetBounds(bottomLeft, topRight);
        AudioManager.instance.PlayBGM(musicToPlay);
    }
}
