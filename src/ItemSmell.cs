/// <summary>
/// How far and how strongly an item smells in the bag and on the belt.
/// </summary>
public class ItemSmell
{
	public float range;

	public float strength;

	public float beltRange;

	public float beltStrength;
}
