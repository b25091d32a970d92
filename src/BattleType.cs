/*
 * Serializable holder for an array of enemy BattleChar entries.
 */
using UnityEngine;

[System.Serializable]
public class BattleType
{
    public BattleChar[] enemies;
}
