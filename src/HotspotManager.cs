using UnityEngine;

/// <summary>
/// One in each room. EssentialsLoader puts a new player at its position, and
/// GameManager.InitializeHotspots reads the starting point and the hotspots.
/// </summary>
public class HotspotManager : MonoBehaviour
{
    public Hotspot startingPoint;
    public Hotspot[] myHotspots;
}
