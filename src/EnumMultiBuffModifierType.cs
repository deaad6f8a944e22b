/// <summary>Whether a buff's modifier changes its stat's value or its maximum.</summary>
public enum EnumMultiBuffModifierType
{
	Value,
	Max
}
