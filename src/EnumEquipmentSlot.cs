/// <summary>
/// Indexes Equipment's slot array, which its member count sizes; None is 0.
/// </summary>
public enum EnumEquipmentSlot
{
	None,
	Head,
	Chest,
	Hands,
	Legs,
	Feet
}
