using UnityEngine;
using UnityEngine.UI;

// This is a script for the battle magic menu.
public class BattleMagicSelect : MonoBehaviour
{
    public string spellName; // Name of the spell.
    public int spellCost; // Cost in MP of the spell.

    public Text nameText; // Text of spell name.
    public Text costText;// Text of spell cost.

    /// <summary>
    /// MP is spent when the spell is picked, before a target is chosen. A battler with exactly
    /// spellCost MP can still cast it, ending at 0.
    /// </summary>
    public void Press()
    {
        // If the current battler has enought MP,
        // open the target menu and close the magic menu.
        if(BattleManager.instance.activeBattlers[BattleManager.instance.currentTurn].currentMp >= spellCost)
        {
            BattleManager.instance.magicMenu.SetActive(false);
            BattleManager.instance.OpenTargetMenu(spellName);

            // Reduce the current battler's MP.
            BattleManager.instance.activeBattlers[BattleManager.instance.currentTurn].currentMp -= spellCost;
        }
        else
        {
            // If the current battler doesn't have enough MP, print an error message.
            BattleManager.instance.BattleNotice("Not Enough MP!");
        }
    }
}
