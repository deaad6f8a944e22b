/// <summary>
/// Four campfire grid kinds: fuel, input, utensil and output, numbered 0-3.
/// </summary>
public enum EnumCampfireGridType
{
	Fuel,
	Input,
	Utensil,
	Output
}
