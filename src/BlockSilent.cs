/*
 * A block whose add and remove handlers do nothing, so the base Block handlers for those events
 * are never run.
 */
using UnityEngine;


public class BlockSilent : Block
{
	public BlockSilent()
	{
	}

	public override void OnBlockAdded(GameWorld world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
	}

	public override void OnBlockRemoved(GameWorld world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
	}
}
