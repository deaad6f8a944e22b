/// <summary>
/// Byte-sized ids of two stat modifier classes: Max is 0, Value 1.
/// </summary>
public enum EnumStatModifierClassId : byte
{
	StatModifierMax,
	StatModifierValue
}
