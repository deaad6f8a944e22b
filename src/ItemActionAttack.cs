/// <summary>
/// An attack: the damage that it deals to entities and to blocks.
/// </summary>
public class ItemActionAttack : ItemAction
{
	public float entityDamage;

	public float blockDamage;

	public float GetEntityDamage()
	{
		return this.entityDamage;
	}

	public float GetBlockDamage()
	{
		return this.blockDamage;
	}
}
