/// <summary>The stat that a buff's modifier changes.</summary>
public enum EnumMultiBuffModifier
{
	Health,
	Stamina,
	Sickness,
	Gassiness
}
