using UnityEngine;

/// <summary>
/// A place the player steps to with Tab in audio mode. myID is an id in the hotspots file, or in the
/// maps file for a room's starting point.
/// </summary>
[System.Serializable]
public class Hotspot
{
    public int myID;
    public GameObject myHotspot;
    public float myAmountX;
    public float myAmountY;
    public HospotAction myIstruction;
    public HotspotDir myDirection;

    public enum HospotAction
    {
        AndareEst,
        AndareNord,
        AndareOvest,
        AndareSud,
        Entrare,
        Esaminare,
        Leggere,
        Parlare,
        Uscire,
        Salvare
    }

    public enum HotspotDir
    {
        Up,
        Left,
        Down,
        Right
    }
}
