/*
 * Runs the post-battle reward screen. OpenRewardScreen fills in the experience and item text,
 * shows the screen and starts an audio sequence that hands out experience. CloseRewardScreen,
 * triggered by the A button while the screen is up, adds the items to the inventory and clears the
 * battle flag. The static instance is set in Start, so other scripts can reach it only after that.
 * RewardNewLevel raises a flag that the sequence reads to add a level-up sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleReward : MonoBehaviour
{
    public static BattleReward instance;

    [Header("Quest Variables")]
    public GameObject rewardScreen;
    public Text expTxt, itemTxt;

    [Header("Rewards")]
    public List<int> rewardItems;
    public int expEarned;

    [Header("Quest Variables")]
    public bool markQuestComplete;
    public string questToMark;

    [Header("Audio Variables")]
    public AudioClip newExp;
    public AudioClip newLevel;
    public AudioClip newItem;
    public AudioClip closeReward;

    public bool removeHotspotAfterBattle = false;

    private bool levelUp;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("A") && rewardScreen.activeInHierarchy)
		{
            CloseRewardScreen();
        }
    }

    public void OpenRewardScreen(List<int> rewards, int exp)
    {
        GameManager.instance.isBattleActive = true;

        expEarned = exp;
        // The caller's list is kept by reference, not copied, so later changes to it alter what is
        // granted on close.
        rewardItems = rewards;

        expTxt.text = expEarned + " " + LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.battle, 38);

        itemTxt.text = "";

        for (int i = 0; i < rewardItems.Count; i++)
        {
            itemTxt.text += LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(rewards[i]).myItemData.itemName) + "\n";
        }

        rewardScreen.SetActive(true);

        StartCoroutine(RewardMessage());
    }

    public void CloseRewardScreen()
    {
        for (int i = 0; i < rewardItems.Count; i++)
        {
            // Items enter the inventory only here, on close, not when the screen opens.
            GameManager.instance.AddItem(rewardItems[i]);
        }

        rewardScreen.SetActive(false);
        GameManager.instance.isBattleActive = false;

        if (markQuestComplete)
        {
            QuestManager.instance.MarkQuestComplete(questToMark);
        }

        if (GameManager.instance.audioAccessibility && removeHotspotAfterBattle)
        {
            GameManager.instance.HotspotAfterBattle();
            GameManager.instance.audioAccCounter = -1;
        }
        AudioManager.instance.accessibilityAudiosource.Stop();
        GameManager.instance.isBattleActive = false;
    }

    public void RewardNewLevel()
    {
        levelUp = true;
    }


    IEnumerator RewardMessage()
	{
        
        AudioManager.instance.PlayAccSound(newExp);
        // Experience is granted only after the first clip ends, and only to party members whose
        // objects are active and who have more than zero HP.
        yield return new WaitForSeconds(newExp.length);

        for (int i = 0; i < GameManager.instance.playerStats.Length; i++)
        {
            if(GameManager.instance.playerStats[i].gameObject.activeInHierarchy && GameManager.instance.playerStats[i].currentHp > 0)
            {
                GameManager.instance.playerStats[i].AddExp(expEarned);
            }
        }

        // Checked after the experience loop, so a RewardNewLevel call made during that loop adds
        // the level-up sound to this same run; the flag is then cleared for the next battle.
        if (levelUp)
        {
            AudioManager.instance.PlayAccSound(newLevel);

            yield return new WaitForSeconds(newLevel.length);
            levelUp = false;
        }

        if(rewardItems.Count > 0)
        {
            AudioManager.instance.PlayAccSound(newItem);
            yield return new WaitForSeconds(newItem.length);
        }

        AudioManager.instance.PlayAccSound(closeReward);
        yield return new WaitForSeconds(closeReward.length);
    }
}
