/*
 * Reads a particle name from the block's properties at Init. Each time the block is added, it
 * spawns that effect at the block's position plus an offset that subclasses may change.
 */
using UnityEngine;

/// <summary>
/// A block that shows its particle effect (property ParticleName) while it stands.
/// </summary>
public class BlockParticles : Block
{
	protected string particleName;

	public override void Init()
	{
		base.Init();
		this.particleName = this.Properties.Values["ParticleName"];
	}

	protected virtual Vector3 getParticleOffset(BlockValue _blockValue)
	{
		// The default offset is half a block on each axis.
		return new Vector3(0.5f, 0.5f, 0.5f);
	}

	public override void OnBlockAdded(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _x, _y, _z, _blockValue);
		if (this.particleName != null)
		{
			_world.GetGameManager().SpawnParticleEffect(new ParticleEffect(this.particleName, World.blockToTransformPos(new Vector3i(_x, _y, _z)) + this.getParticleOffset(_blockValue), 1f, Color.white, null, null, false), false, Entity.InvalidEntityId);
		}
	}
}
