/// <summary>
/// Eating or drinking: what the item gives.
/// </summary>
public class ItemActionEat : ItemAction
{
	public int GainHealth;

	public int GainStamina;

	public int GainFood;

	public int GainWater;

	public int GainSickness;

	public int GainGas;
}
