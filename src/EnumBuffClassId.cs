/// <summary>
/// A single member, MultiBuff, numbered 0, naming the one buff class.
/// </summary>
public enum EnumBuffClassId
{
	MultiBuff
}
