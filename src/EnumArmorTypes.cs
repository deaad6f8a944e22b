/// <summary>The five kinds of harm that armor protects against.</summary>
public enum EnumArmorTypes
{
	Melee,
	Bullet,
	Explosion,
	Fire,
	Disease
}
