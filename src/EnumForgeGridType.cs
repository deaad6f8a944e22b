/// <summary>
/// Four forge grid kinds: fuel, input, mold and output, numbered 0-3.
/// </summary>
public enum EnumForgeGridType
{
	Fuel,
	Input,
	Mold,
	Output
}
