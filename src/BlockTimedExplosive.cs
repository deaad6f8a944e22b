/*
 * A block that explodes when hit or destroyed, using explosion settings read from its properties
 * in Init. Any positive damage sets it off after 0.1, while destruction sets it off after a random
 * delay.
 */
using System;

public class BlockTimedExplosive : Block
{
	private ExplosionData explosion;

	public BlockTimedExplosive()
	{
	}

	public override void Init()
	{
		base.Init();
		this.explosion = new ExplosionData(this.Properties);
	}

	public override int DamageBlock(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
	{
		// Any positive damage detonates it, and the block's stored damage is returned unchanged.
		if (_damagePoints > 0f)
		{
			this.Explode(_world, _blockPos, _entityId, 0.1f);
		}
		return _blockValue.damage;
	}

	public override void OnBlockDestroyedBy(GameWorld _world, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
	{
		// The delay is picked between 0.3 and 0.8.
		this.Explode(_world, _pos, _playerIdx, UnityEngine.Random.Range(0.3f, 0.8f));
	}

	private void Explode(GameWorld world, Vector3i pos, int entityId, float delay)
	{
		// The blast is centred in the cell by adding half a unit on each axis.
		world.GetGameManager().ExplosionServer(pos.ToVector3() + new UnityEngine.Vector3(0.5f, 0.5f, 0.5f), UnityEngine.Quaternion.identity, this.explosion.ToByteArray(), entityId, delay, true);
	}
}
