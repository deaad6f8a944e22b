/// <summary>Whether an armor's protection takes its item's wear into account.</summary>
public enum EnumArmorDamageModifier
{
	None,
	ItemDegradation
}
