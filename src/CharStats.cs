using UnityEngine;

/// <summary>
/// One party member's statistics. maxExp is indexed by level, so it needs an entry up to maxLevel;
/// equipped items are item ids, -1 when the slot is empty.
/// </summary>
public class CharStats : MonoBehaviour
{
    public int charName;
    public int ID;
    public int playerLevel = 1;
    public int maxLevel = 10;
    public int currentExp;
    public int[] maxExp;

    public int currentHp;
    public int maxHp;
    public int currentMp;
    public int maxMp;
    public int atk;
    public int def;
    public int matk;
    public int mdef;
    public int spd;
    public int wpnPwr;
    public int armPwr;

    public int equippedWeapon = -1;
    public int equippedArmour = -1;
    public int equippedHelm = -1;
    public int equippedBoot = -1;
    public int equippedAccessory = -1;
    public Sprite charImage;

    /// <summary>
    /// Levels up as long as the experience reaches the next level's need, carrying the rest over.
    /// At maxLevel experience no longer counts.
    /// </summary>
    public void AddExp(int expToAdd)
    {
        currentExp += expToAdd;

        while (playerLevel < maxLevel && currentExp >= maxExp[playerLevel])
        {
            currentExp -= maxExp[playerLevel];
            playerLevel++;

            maxHp += 10;
            maxMp += 5;
            atk += 2;
            def += 2;
            currentHp = maxHp;
            currentMp = maxMp;

            BattleReward.instance.RewardNewLevel();
        }

        if (playerLevel >= maxLevel)
        {
            currentExp = 0;
        }
    }
}
