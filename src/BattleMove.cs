/*
 * Editor-creatable asset holding one move's name, power, cost and attack effect.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BattleMove", menuName = "JRPG/Battle/BattleMove", order = 1)]
public class BattleMove : ScriptableObject
{
    public string moveName;
    public int movePower;
    public int moveCost;
    public AttackVFX myVfx;
}
