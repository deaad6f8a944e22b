/// <summary>
/// Equipment.GetDamageSourceFromArmorType picks the member matching an armor type's name.
/// </summary>
public enum EnumDamageSourceType
{
	Undef,
	Bleeding,
	Disease,
	Melee,
	Bullet,
	Explosion,
	Fire
}
