using UnityEngine;

// Scriptable Object for Battle data.
[CreateAssetMenu(fileName = "BattleData", menuName = "JRPG/Battle/BattleData")]
public class BattleData : ScriptableObject
{
    public Sprite background; // Battle background.

    /// <summary>
    /// Each entry is one possible battle using this background.
    /// </summary>
    public BattleType[] potentialBattles; // Potential battles.
}
