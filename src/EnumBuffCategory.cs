/// <summary>The bit index of each EnumBuffCategoryFlags member.</summary>
public enum EnumBuffCategory
{
	HealthUp,
	HealthDown,
	StaminaUp,
	StaminaDown,
	ArmorUp,
	ArmorDown,
	Sickness,
	Disease
}
