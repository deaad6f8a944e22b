/// <summary>
/// Three drop events: Destroy, Harvest and NotRandom, numbered 0 to 2.
/// </summary>
public enum EnumDropEvent
{
	Destroy,
	Harvest,
	NotRandom
}
