/// <summary>
/// A block that hurts an entity that runs into it by its damage.
/// </summary>
public class BlockDamaging : Block
{
	protected int damage;

	public override void Init()
	{
		base.Init();
		if (this.Properties.Values.ContainsKey("Damage"))
		{
			this.damage = int.Parse(this.Properties.Values["Damage"]);
		}
	}

	public virtual float GetFaceFactor(BlockValue _blockValue, BlockFace _crossingFace)
	{
		return 1f;
	}

	public override bool OnEntityCollidedWithBlock(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity _entity)
	{
		return this.OnHitByEntity(_world, _x, _y, _z, _blockValue, _entity);
	}

	/// <summary>Hurts a living entity by the damage; anything else is not hurt.</summary>
	public virtual bool OnHitByEntity(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity _targetEntity)
	{
		EntityAlive entityAlive = _targetEntity as EntityAlive;
		if (entityAlive == null || entityAlive.IsDead())
		{
			return false;
		}
		entityAlive.DamageEntity(this.damage);
		return true;
	}
}
