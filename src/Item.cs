/*
 * Applies the effect configured in an ItemData asset to a character, then calls
 * GameManager.RemoveItem with the item's id. Use follows one of two paths. During a battle it
 * changes HP of entries in BattleManager.activeBattlers through AffectHP or AffectAllTargetHP, and
 * each of those spawns on-screen feedback through ItemFeedback. Outside battle it changes the
 * stats or equipment of an entry in GameManager.playerStats. Every amount comes from myItemData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Item : MonoBehaviour
{
	public ItemData myItemData;
	public SpriteRenderer mySpriteRenderer;

	/// <summary>
	/// myItemData and mySpriteRenderer must both be assigned before Start, since both are
	/// dereferenced here.
	/// </summary>
	void Start()
	{
		mySpriteRenderer.sprite=myItemData.itemSprite;
	}

	/// <summary>
	/// In battle, charToUseOn is an activeBattlers index, where -1 targets every player battler and
	/// -2 every non-player battler. Outside battle it is a playerStats index.
	/// </summary>
	public void Use(int charToUseOn)
	{
		if (GameManager.instance.isBattleActive)
        {
			BattleManager.instance.backButton.SetActive(false);
			// In battle only the affectHP flag is read; the MP, ATK and DEF flags matter only on
			// the path outside battle.
			switch(myItemData.myItemEffect)
            {
				// Damage passes multiplier -1 so the computed amount is subtracted from HP, while
				// Recover below passes 1 to add it.
				case ItemData.ItemEffect.Damage:
					if (myItemData.affectHP)
					{
						if (charToUseOn==-1)
                        {
							AffectAllTargetHP(true, -1);
						}
						else if (charToUseOn==-2)
                        {
							AffectAllTargetHP(false, -1);
						}
                        else
                        {
							AffectHP(charToUseOn, -1);
						}
					}
					break;
				case ItemData.ItemEffect.Recover:
					if (myItemData.affectHP)
					{
						if (charToUseOn == -1)
						{
							AffectAllTargetHP(true, 1);
						}
						else if (charToUseOn == -2)
						{
							AffectAllTargetHP(false, 1);
						}
						else
						{
							AffectHP(charToUseOn, 1);
						}
					}
					break;
				case ItemData.ItemEffect.Status:
					break;
				case ItemData.ItemEffect.Buff:
					break;
				case ItemData.ItemEffect.Special:
					break;
			}
			GameManager.instance.RemoveItem(myItemData.itemID);

			
        }
        else
        {
			CharStats charStat = GameManager.instance.playerStats[charToUseOn];

			// Each true flag adds the same amountToChange to its stat, so one item can raise
			// several stats. HP and MP are capped at their maximum, ATK and DEF are not. Example:
			// currentHp 40, maxHp 50 and amount 20 give 60, clamped to 50.
			if (myItemData.myItemType == ItemData.ItemType.Consumable)
			{
				if (myItemData.affectHP)
				{

					charStat.currentHp += myItemData.amountToChange;
					if (charStat.currentHp > charStat.maxHp)
					{
						charStat.currentHp = charStat.maxHp;
					}

					Debug.Log(charStat.charName + " gained " + myItemData.amountToChange + " HP!");
				}
				if (myItemData.affectMP)
				{
					charStat.currentMp += myItemData.amountToChange;
					if (charStat.currentMp > charStat.maxMp)
					{
						charStat.currentMp = charStat.maxMp;
					}
					Debug.Log(charStat.charName + " gained " + myItemData.amountToChange + " MP!");
				}
				if (myItemData.affectAtk)
				{
					charStat.atk+= myItemData.amountToChange;
					Debug.Log(charStat.charName + " gained " + myItemData.amountToChange + " ATK!");
				}
				if (myItemData.affectDef)
				{
					charStat.def += myItemData.amountToChange;
					Debug.Log(charStat.charName + " gained " + myItemData.amountToChange + " DEF!");
				}
			}
			else if (myItemData.myItemType == ItemData.ItemType.Weapon)
			{
				// WeaponType.Weapon fills the weapon slot; every other WeaponType (Helm, Armour,
				// Boots, Accessory) fills the armour slot.
				if (myItemData.myWeaponType == ItemData.WeaponType.Weapon)
                {
					// -1 marks an empty slot; an occupied slot's item is given back to the
					// inventory before being replaced.
					if (charStat.equippedWeapon != -1)
                    {
						GameManager.instance.AddItem(charStat.equippedWeapon);
					}
					charStat.equippedWeapon = myItemData.itemID;
					// Equipping copies wpnAtk into wpnPwr, and the armour branch copies wpnDef
					// into armPwr.
					charStat.wpnPwr = myItemData.wpnAtk;
					Debug.Log(charStat.charName + " equipped " + GameManager.instance.GetItemDetails(myItemData.itemID));
				}
				else
				{
					if (charStat.equippedArmour != -1)
					{
						GameManager.instance.AddItem(charStat.equippedArmour);
					}
					charStat.equippedArmour = myItemData.itemID;
					charStat.armPwr = myItemData.wpnDef;
					Debug.Log(charStat.charName + " equipped " + GameManager.instance.GetItemDetails(myItemData.itemID));
				}
			}
			// Runs whatever the item type, so equipping also takes the item out of the inventory.
			GameManager.instance.RemoveItem(myItemData.itemID);

		}

	}

	/// <summary>
	/// isPlayer picks the side: every active battler whose isPlayer matches is affected in turn.
	/// </summary>
	void AffectAllTargetHP(bool isPlayer, int damageMultiplier)
    {
        for (int i = 0; i < BattleManager.instance.activeBattlers.Count; i++)
        {
            if (BattleManager.instance.activeBattlers[i].isPlayer == isPlayer)
            {

                switch (myItemData.myItemDamage)
                {
                    case ItemData.ItemDamage.Fixed:
						Debug.LogWarning("FIXED");
						int amountToAdd = myItemData.amountToChange;
						BattleManager.instance.activeBattlers[i].currentHp += (amountToAdd * damageMultiplier);
						ItemFeedback(BattleManager.instance.activeBattlers[i].transform, amountToAdd, damageMultiplier);
						Debug.Log(BattleManager.instance.activeBattlers[i].charName + ": " + (amountToAdd * damageMultiplier) + " HP!");
						break;
					case ItemData.ItemDamage.Percent:
						Debug.LogWarning("PERCENT");
						// Percent uses integer arithmetic and truncates: maxHp 95 with
						// amountToChange 10 gives 950 / 100 = 9.
						int damageAdded = BattleManager.instance.activeBattlers[i].maxHp * myItemData.amountToChange / 100;
						BattleManager.instance.activeBattlers[i].currentHp += (damageAdded * damageMultiplier);
						ItemFeedback(BattleManager.instance.activeBattlers[i].transform, damageAdded, damageMultiplier);
						Debug.Log(BattleManager.instance.activeBattlers[i].charName + ": " + (damageAdded * damageMultiplier) + " HP!");
						break;
					case ItemData.ItemDamage.Physic:
						break;
					case ItemData.ItemDamage.Magic:
						break;
				}

				// Only the upper bound is enforced, so healing never leaves a battler above maxHp.
				if (BattleManager.instance.activeBattlers[i].currentHp > BattleManager.instance.activeBattlers[i].maxHp)
				{
					BattleManager.instance.activeBattlers[i].currentHp = BattleManager.instance.activeBattlers[i].maxHp;
				}
			}
        }
	
    }

	/// <summary>
	/// Same computation as AffectAllTargetHP but for the single battler at charToUseOn, which must
	/// be a valid activeBattlers index.
	/// </summary>
	void AffectHP(int charToUseOn, int damageMultiplier)
    {
				BattleChar charToUse = BattleManager.instance.activeBattlers[charToUseOn];
				switch (myItemData.myItemDamage)
                {
                    case ItemData.ItemDamage.Fixed:
						Debug.LogWarning("FIXED");
						int amountToAdd = myItemData.amountToChange;
						charToUse.currentHp += (amountToAdd * damageMultiplier);
						ItemFeedback(charToUse.transform, amountToAdd, damageMultiplier);
						Debug.Log(charToUse.charName + ": " + (amountToAdd * damageMultiplier) + " HP!");
						break;
					case ItemData.ItemDamage.Percent:
						Debug.LogWarning("PERCENT");
						int damageAdded = charToUse.maxHp * myItemData.amountToChange / 100;
						charToUse.currentHp += (damageAdded * damageMultiplier);
						ItemFeedback(charToUse.transform, damageAdded, damageMultiplier);
						Debug.Log(charToUse.charName + ": " + (damageAdded * damageMultiplier) + " HP!");
						break;
					case ItemData.ItemDamage.Physic:
						break;
					case ItemData.ItemDamage.Magic:
						break;
				}

				if (charToUse.currentHp > charToUse.maxHp)
				{
					charToUse.currentHp = charToUse.maxHp;
				}

    }

	/// <summary>
	/// Spawns a damage number, given the amount and its sign multiplier separately, plus a
	/// highlight at the battler's position.
	/// </summary>
	void ItemFeedback(Transform charTransform, int damage, int multiplier)
    {
		Instantiate(BattleManager.instance.myDamageNumber, charTransform.position, charTransform.rotation).SetDamage(damage, multiplier);
		Instantiate(BattleManager.instance.playerHighlight, charTransform.position, charTransform.rotation);
	}

}
