/*
 * A plant block that needs fertile ground beneath it and either light or open sky. Placement
 * checks the ground only. After that, random ticks and neighbour changes both run
 * DropIfNotSupported, which drops the block as an item and clears it to air when IsSupported
 * fails. CanGrowOn and DropIfNotSupported are virtual, so subclasses can change the soil rule or
 * the drop.
 */
using UnityEngine;


public class BlockGroundPlant : Block
{
	public BlockGroundPlant()
	{
		// Random ticks make UpdateTick recheck support now and then, not only when a neighbour
		// changes.
		this.SetTickRandomly(true);
	}

	public override bool CanPlaceBlockAt(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
	{
		return base.CanPlaceBlockAt(_world, _blockPos, _blockValue) && this.CanGrowOn(_blockValue, _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z).type);
	}

	public virtual bool CanGrowOn(BlockValue _blockValue, int _dirtBlockId)
	{
		// Any block whose material has a FertileLevel above 0 counts as soil.
		return Block.list[_dirtBlockId].blockMaterial.FertileLevel > 0;
	}

	public override void OnNeighborBlockChange(GameWorld _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
	{
		base.OnNeighborBlockChange(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
		// Rereads this cell from the world rather than using the neighbour values passed in.
		this.DropIfNotSupported(_world, _myBlockPos.x, _myBlockPos.y, _myBlockPos.z, _world.GetBlock(_myBlockPos));
	}

	public override void UpdateTick(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		this.DropIfNotSupported(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
	}

	public virtual void DropIfNotSupported(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (!this.IsSupported(_world, _x, _y, _z, _blockValue))
		{
			// The item is dropped at the cell's corner coordinates with zero velocity, before the
			// cell is cleared.
			_world.GetGameManager().DropEntityItemServer((int)_blockValue.ToItemValue().rawData, 1, new UnityEngine.Vector3((float)_x, (float)_y, (float)_z), UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, Constants.ItemDropLifetime, Entity.InvalidEntityId);
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
		}
	}

	public override bool IsSupported(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Light of at least 8 or a view of the sky is required, and the ground below must be
		// fertile too. For example, light 5 under open sky passes on fertile soil.
		return (_world.GetBlockLightValue(new Vector3i(_x, _y, _z)) >= 8 || _world.CanBlockSeeTheSky(_x, _y, _z)) && this.CanGrowOn(_blockValue, _world.GetBlock(_x, _y - 1, _z).type);
	}
}
