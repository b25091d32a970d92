/*
 * Item definition asset created from the editor menu and read by Item; the enums classify what an
 * item is and how it acts.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName="ItemData", menuName = "JRPG/Inventory/ItemData")]
public class ItemData : ScriptableObject
{

	public enum ItemUsability
	{Always, Menu, Battle}

	public enum ItemTarget
	{OneChar, AllChar, OneEn, AllEn, OneDeadChar,AllDeadChar, Caster}
	public enum ItemDamage
	{Fixed, Percent, Physic, Magic}
	public enum ItemEffect
	{Damage, Recover, Status, Buff, Special}

	public enum ItemType
    { Consumable, Key, Weapon }

	public enum WeaponType
	{ Weapon, Helm, Armour, Boots, Accessory }

	public enum WeaponClass
    { Knight, Gunwoman, Mage, Robot }

	[Header("Item Type")]
	public ItemType myItemType;


	[Header("Item Details")]
	public int itemID;
	public int itemName;
	public int description;
	public Sprite itemSprite;
	public AnimationData itemVfx;
	public int value; //costo negozio
	
	[Header("Consumable")]
	public ItemUsability myItemUsability;
	public ItemTarget myItemTarget;
	public ItemDamage myItemDamage; //Type of damage (if exists)
	public ItemEffect myItemEffect; //Effect on target


	/// <summary>
	/// Outside battle, each true flag adds amountToChange to that stat; in battle only affectHP is
	/// read.
	/// </summary>
	public bool affectHP;
	public bool affectMP;
	public bool affectAtk;
	public bool affectDef;

	[Tooltip("The power of item; if Damage if fixed, it's the raw value that is added; if it's percent, it can be between 1-100; if it is physic/magic it depends on the caster statistics")]
	public int amountToChange;

	[Header("Weapon")]
	public WeaponType myWeaponType;
    public WeaponClass[] myWeaponClasses;
	/// <summary>
	/// Item copies wpnAtk into the wielder's wpnPwr and wpnDef into armPwr.
	/// </summary>
	public int wpnAtk;
	public int wpnMatk;
	public int wpnDef;
	public int wpnMdef;
	public int wpnSpd;

}
