/// <summary>What a buff that is applied again does: stack, extend its time, or nothing.</summary>
public enum EnumBuffStacking
{
	Stack,
	Extend,
	Discard
}
