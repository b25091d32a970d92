/*
 * Asset holding the room checked for a first visit and the localized line ID for a teleport.
 */
using UnityEngine;

[CreateAssetMenu]
public class TeleportData : ScriptableObject
{
    public int roomToCheck;
    public int lineID;
}
