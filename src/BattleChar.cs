using UnityEngine;

/// <summary>
/// One fighter in a battle. Player battlers copy their numbers from CharStats when the battle
/// starts; enemies keep the numbers set on their prefab. HP at or below 0 is down.
/// </summary>
public class BattleChar : MonoBehaviour
{
    public bool isPlayer;
    public string charName;
    public string[] movesAvailable;

    public int currentHp, maxHp, currentMp, maxMp, atk, def, wpnPwr, armPwr;
}
