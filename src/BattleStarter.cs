using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts one of the BattleData's battles at random, once, when the player enters the trigger, and
/// tells BattleReward what to give and which quest to mark when it is won.
/// </summary>
public class BattleStarter : MonoBehaviour
{
    public BattleData myBattleData;

    [Header("Rewards")]
    public List<int> rewardItems;
    public int rewardExp;

    [Header("Quest Variables")]
    public bool markQuestComplete;
    public string questToMark;
    public bool removeHotspotAfterBattle;

    private bool battleStarted;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !battleStarted)
        {
            battleStarted = true;

            BattleReward.instance.markQuestComplete = markQuestComplete;
            BattleReward.instance.questToMark = questToMark;
            BattleReward.instance.removeHotspotAfterBattle = removeHotspotAfterBattle;

            BattleManager.instance.rewardItems = rewardItems;
            BattleManager.instance.rewardExp = rewardExp;
            BattleManager.instance.BattleStart(myBattleData.potentialBattles[Random.Range(0, myBattleData.potentialBattles.Length)], myBattleData.background);
        }
    }
}
