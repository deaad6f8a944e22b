/*
 * A ground plant with a random meta that is removed without dropping an item when unsupported.
 */
using System;


public class BlockRandomState : BlockGroundPlant
{
	public BlockRandomState()
	{
		// Turns off the random ticks the base class enabled, so support is checked only when a
		// neighbour changes.
		this.SetTickRandomly(false);
	}

	public override void DropIfNotSupported(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (!this.IsSupported(_world, _x, _y, _z, _blockValue))
		{
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
		}
	}

	public override BlockValue RandomizeValue(BlockValue _blockValue, Random _random)
	{
		// Next(15) gives a meta from 0 to 14.
		_blockValue.meta = (byte)_random.Next(15);
		return _blockValue;
	}
}
