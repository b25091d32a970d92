/*
 * Attack presses pass the move and target index to BattleManager and flag the player as attacking;
 * item presses use the item on that target and end the turn immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTargetButton : MonoBehaviour
{
    public bool isAttacking;
    public string moveName;
    public Item itemToUse;
    public int activeBattlerTarget;

    public Text targetName;

    public void Press()
    {
        if (isAttacking)
        {
            BattleManager.instance.currentMove = moveName;
            BattleManager.instance.currentTarget = activeBattlerTarget;
            BattleManager.instance.isPlayerAttacking = true;
        }
        else
        {
            itemToUse.Use(activeBattlerTarget);
            BattleManager.instance.NextTurn();
        }
    }
}
