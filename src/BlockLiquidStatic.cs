/*
 * Still liquid that turns back into its moving form when a neighbour changes to something other
 * than this liquid. SetMoving keeps the cell's meta and schedules a tick so the moving block's
 * UpdateTick runs next.
 */
using UnityEngine;


public class BlockLiquidStatic : LiquidBlock
{
	private BlockValue movingBlockValue;

	public BlockLiquidStatic()
	{
		// Never ticks on its own, and wakes only through neighbour changes.
		this.SetTickRandomly(false);
	}

	public override void Init()
	{
		base.Init();
		// The moving form comes from the LiquidMoving property, or air when that property is
		// missing.
		if (this.Properties.Values.ContainsKey("LiquidMoving"))
		{
			this.movingBlockValue = ItemClass.GetItem(this.Properties.Values["LiquidMoving"]).ToBlockValue();
		}
		else
		{
			this.movingBlockValue = BlockValue.Air;
		}
	}

	public override void OnNeighborBlockChange(GameWorld _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
	{
		base.OnNeighborBlockChange(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
		// Reacts only to a real type change, only while this cell still holds this block, and only
		// when the new neighbour is not this liquid in either form.
		if (_oldNeighborBlockValue.type != _newNeighborBlockValue.type && _world.GetBlock(_myBlockPos).type == this.blockID && _newNeighborBlockValue.type != this.blockID && _newNeighborBlockValue.type != this.movingBlockValue.type)
		{
			this.SetMoving(_world, _myBlockPos);
		}
	}

	private void SetMoving(GameWorld world, Vector3i pos)
	{
		int meta = world.GetBlock(pos).meta;
		this.movingBlockValue.meta = (byte)meta;
		world.SetBlockRPC(pos, this.movingBlockValue);
		// Writes into the shared movingBlockValue field and then ticks using the moving block's
		// type.
		world.GetWBT().ScheduleBlockTick(pos, this.movingBlockValue.type, this.GetTickRate());
	}
}
