using System;
using System.Globalization;

/// <summary>
/// What an entity wears, one item in each slot, and what a worn item protects: for each kind of
/// harm, the share of damage it absorbs (property Protection.&lt;kind&gt; of the item's Armor), less
/// its wear if asked.
/// </summary>
public class Equipment
{
	private ItemValue[] slots = new ItemValue[Enum.GetValues(typeof(EnumEquipmentSlot)).Length];

	public ItemValue GetSlotItem(EnumEquipmentSlot _slot)
	{
		return this.slots[(int)_slot];
	}

	public void SetSlotItem(EnumEquipmentSlot _slot, ItemValue _itemValue)
	{
		this.slots[(int)_slot] = _itemValue;
	}

	/// <summary>The harm that an armor type stands for.</summary>
	public static EnumDamageSourceType GetDamageSourceFromArmorType(EnumArmorTypes _armorType)
	{
		return (EnumDamageSourceType)Enum.Parse(typeof(EnumDamageSourceType), _armorType.ToString());
	}

	public static float CalcAbsorbtion(ItemValue _itemValue, EnumDamageSourceType _damageSource, EnumArmorDamageModifier _modifier)
	{
		ItemClass itemClass = ItemClass.list[_itemValue.type];
		if (itemClass == null || itemClass.Armor == null || itemClass.Armor.Values["Protection." + _damageSource] == null)
		{
			return 0f;
		}
		float protection = float.Parse(itemClass.Armor.Values["Protection." + _damageSource], CultureInfo.InvariantCulture);
		if (_modifier == EnumArmorDamageModifier.ItemDegradation && itemClass.MaxUseTimes > 0)
		{
			protection *= (float)(itemClass.MaxUseTimes - _itemValue.usetimes) / (float)itemClass.MaxUseTimes;
		}
		return protection;
	}
}
