public enum EnumDamageSourceType
{
	Undef,
	Bleeding,
	Disease
}
