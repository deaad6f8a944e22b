using System.Globalization;

/// <summary>
/// What a worn item protects: for each kind of harm, the share of damage it absorbs
/// (property Protection.&lt;armor type&gt; of the item's Armor), less its wear if asked.
/// </summary>
public class Equipment
{
	public static EnumArmorTypes GetDamageSourceFromArmorType(EnumArmorTypes _armorType)
	{
		return _armorType;
	}

	public static float CalcAbsorbtion(ItemValue _itemValue, EnumArmorTypes _armorType, EnumArmorDamageModifier _modifier)
	{
		ItemClass itemClass = ItemClass.list[_itemValue.type];
		if (itemClass == null || itemClass.Armor == null || !itemClass.Armor.Values.ContainsKey("Protection." + _armorType))
		{
			return 0f;
		}
		float protection = float.Parse(itemClass.Armor.Values["Protection." + _armorType], CultureInfo.InvariantCulture);
		if (_modifier == EnumArmorDamageModifier.ItemDegradation && itemClass.MaxUseTimes > 0)
		{
			protection *= (float)(itemClass.MaxUseTimes - _itemValue.usetimes) / (float)itemClass.MaxUseTimes;
		}
		return protection;
	}
}
