/*
 * Flowing liquid worked out on scheduled ticks, with its level kept in the block's meta. Level 0
 * is a source, 1 to 7 is spreading liquid that grows by GetFlowRange per step, and 8 or more is
 * falling liquid. UpdateTick first works out this cell's level from its four horizontal neighbours
 * and the cell above. It then pours downward if it can, or else spreads sideways toward the
 * nearest drop found by GetOptimalFlowDirections and CalculateFlowCost. A cell whose level holds
 * steady is swapped for the static block set in Init. Scratch values live in fields and are
 * rewritten on every tick.
 */
using UnityEngine;


public class BlockLiquidMoving : LiquidBlock
{
	private const int MaxLevel = 8;
	private BlockValue staticBlockValue;
	/// <summary>
	/// Counts level-0 neighbours found during the last GetSmallestNeighborLevel call, and is reset
	/// before each one.
	/// </summary>
	private int adjacentSourceCount;
	/// <summary>
	/// Per-direction results, indexed 0 = -x, 1 = +x, 2 = -z, 3 = +z.
	/// </summary>
	private bool[] flowDirections;
	private int[] flowCosts;

	public BlockLiquidMoving()
	{
		this.adjacentSourceCount = 0;
		this.flowDirections = new bool[4];
		this.flowCosts = new int[4];
	}

	public override void Init()
	{
		base.Init();
		if (this.Properties.Values.ContainsKey("LiquidStatic"))
		{
			// The still form this liquid settles into, taken from the LiquidStatic property, or
			// air when that property is missing.
			this.staticBlockValue = ItemClass.GetItem(this.Properties.Values["LiquidStatic"]).ToBlockValue();
		}
		else
		{
			this.staticBlockValue = BlockValue.Air;
		}
	}

	public virtual byte GetFlowRange()
	{
		return 1;
	}

	private void SetStatic(GameWorld world, int x, int y, int z, BlockValue blockValue)
	{
		// Copies the cell's current meta into the shared staticBlockValue field before placing it.
		int meta = world.GetBlock(x, y, z).meta;
		this.staticBlockValue.meta = (byte)meta;
		world.SetBlockRPC(new Vector3i(x, y, z), this.staticBlockValue);
	}

	private int GetSmallestNeighborLevel(GameWorld world, Vector3i pos)
	{
		// -100 means "nothing found yet", so a negative result tells UpdateTick there is no liquid
		// beside this cell.
		int smallest = -100;
		smallest = this.GetSmallerLevel(world, pos.x - 1, pos.y, pos.z, smallest);
		smallest = this.GetSmallerLevel(world, pos.x + 1, pos.y, pos.z, smallest);
		smallest = this.GetSmallerLevel(world, pos.x, pos.y, pos.z - 1, smallest);
		return this.GetSmallerLevel(world, pos.x, pos.y, pos.z + 1, smallest);
	}

	public override void UpdateTick(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		byte flowRange = this.GetFlowRange();
		bool makeStatic = true;
		int x = _blockPos.x;
		int y = _blockPos.y;
		int z = _blockPos.z;
		Vector3i belowPos = _blockPos - Vector3i.up;
		BlockValue blockBelow = _world.GetBlock(belowPos);
		int level = this.GetFlowDecay(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
		// A source (level 0), or a negative decay, turns static at once.
		if (level <= 0)
		{
			this.SetStatic(_world, x, y, z, _blockValue);
		}
		else
		{
			this.adjacentSourceCount = 0;
			int smallestNeighbor = this.GetSmallestNeighborLevel(_world, _blockPos);
			// With flow range 1, a smallest neighbour of 3 gives 4. A result of 8 or more, or no
			// liquid beside the cell, gives -1 so the cell drains.
			int newLevel = smallestNeighbor + (int)flowRange;
			if (newLevel >= 8 || smallestNeighbor < 0)
			{
				newLevel = -1;
			}
			BlockValue blockAbove = _world.GetBlock(x, y + 1, z);
			// Liquid above makes this cell falling: level 2 above gives 10, and an already falling
			// 9 stays 9.
			if (this.GetFlowDecay(_world, x, y + 1, z, blockAbove) >= 0)
			{
				int levelAbove = this.GetFlowDecay(_world, x, y + 1, z, blockAbove);
				if (levelAbove >= 8)
				{
					newLevel = levelAbove;
				}
				else
				{
					newLevel = levelAbove + 8;
				}
			}
			// Water touching two or more sources becomes a new source when it rests on a solid
			// cube or on source water.
			if (this.adjacentSourceCount >= 2 && this.blockMaterial == BlockMaterial.Water)
			{
				if (Block.list[blockBelow.type].shape.IsSolidCube)
				{
					newLevel = 0;
				}
				else if (Block.list[blockBelow.type].blockMaterial == this.blockMaterial && blockBelow.meta == 0)
				{
					newLevel = 0;
				}
			}
			// A changed level is written back and ticked again, or the cell is cleared to air if
			// the level is below 0. An unchanged level settles into the static block.
			if (newLevel != level)
			{
				level = newLevel;
				if (level < 0)
				{
					_world.SetBlockRPC(_blockPos, BlockValue.Air);
				}
				else
				{
					BlockValue current = _world.GetBlock(x, y, z);
					current.meta = (byte)level;
					_world.SetBlockRPC(_blockPos, current);
					_world.GetWBT().ScheduleBlockTick(_blockPos, this.blockID, this.GetTickRate());
				}
			}
			else if (makeStatic)
			{
				this.SetStatic(_world, x, y, z, _blockValue);
			}
		}
		// Pouring down comes first: the cell below gets falling liquid at this level, raised by 8
		// unless it is already 8 or more.
		if (this.CanFlowInto(_world, x, y - 1, z, blockBelow))
		{
			if (level >= 8)
			{
				BlockValue fallingValue = new BlockValue((uint)this.blockID);
				fallingValue.meta = (byte)level;
				_world.SetBlockRPC(belowPos, fallingValue);
			}
			else
			{
				BlockValue fallingValue2 = new BlockValue((uint)this.blockID);
				fallingValue2.meta = (byte)(level + 8);
				_world.SetBlockRPC(belowPos, fallingValue2);
			}
		}
		else if (level >= 0 && (level == 0 || this.IsBlocked(_world, x, y - 1, z)))
		{
			// This branch runs only when the cell below can't take liquid and this cell is a
			// source or sits on something blocking. Falling liquid spreads as level 1, and a
			// spread that would reach 8 stops here.
			bool[] directions = this.GetOptimalFlowDirections(_world, x, y, z);
			int spreadLevel = level + (int)flowRange;
			if (level >= 8)
			{
				spreadLevel = 1;
			}
			if (spreadLevel >= 8)
			{
				return;
			}
			if (directions[0])
			{
				this.FlowInto(_world, x - 1, y, z, spreadLevel);
			}
			if (directions[1])
			{
				this.FlowInto(_world, x + 1, y, z, spreadLevel);
			}
			if (directions[2])
			{
				this.FlowInto(_world, x, y, z - 1, spreadLevel);
			}
			if (directions[3])
			{
				this.FlowInto(_world, x, y, z + 1, spreadLevel);
			}
		}
	}

	private void FlowInto(GameWorld world, int x, int y, int z, int level)
	{
		if (this.CanFlowInto(world, x, y, z, world.GetBlock(x, y, z)))
		{
			BlockValue flowValue = new BlockValue((uint)this.blockID);
			flowValue.meta = (byte)level;
			world.SetBlockRPC(new Vector3i(x, y, z), flowValue);
		}
	}

	private int CalculateFlowCost(GameWorld world, int x, int y, int z, int cost, int fromDirection)
	{
		int minCost = 1000;
		for (int i = 0; i < 4; i++)
		{
			// Skips the direction pointing back where the search came from: 0 and 1 are opposites,
			// and so are 2 and 3.
			if ((i != 0 || fromDirection != 1) && (i != 1 || fromDirection != 0) && (i != 2 || fromDirection != 3) && (i != 3 || fromDirection != 2))
			{
				int nx = x;
				int ny = y;
				int nz = z;
				if (i == 0)
				{
					nx--;
				}
				if (i == 1)
				{
					nx++;
				}
				if (i == 2)
				{
					nz--;
				}
				if (i == 3)
				{
					nz++;
				}
				// Only open cells that are not sources are explored, and one with open space below
				// ends the search at the current cost.
				if (!this.IsBlocked(world, nx, ny, nz) && !(Block.list[world.GetBlock(nx, ny, nz).type].blockMaterial == this.blockMaterial && world.GetBlock(nx, ny, nz).meta == 0))
				{
					if (!this.IsBlocked(world, nx, ny - 1, nz))
					{
						return cost;
					}
					// Recursion stops once the cost reaches 4, which bounds the search; branches
					// with no drop in range return 1000.
					if (cost < 4)
					{
						int subCost = this.CalculateFlowCost(world, nx, ny, nz, cost + 1, i);
						if (subCost < minCost)
						{
							minCost = subCost;
						}
					}
				}
			}
		}
		return minCost;
	}

	private bool[] GetOptimalFlowDirections(GameWorld world, int x, int y, int z)
	{
		for (int i = 0; i < 4; i++)
		{
			this.flowCosts[i] = 1000;
			int nx = x;
			int ny = y;
			int nz = z;
			if (i == 0)
			{
				nx--;
			}
			if (i == 1)
			{
				nx++;
			}
			if (i == 2)
			{
				nz--;
			}
			if (i == 3)
			{
				nz++;
			}
			// A direction costs 0 if it drops right away and the searched cost if it leads to a
			// drop. It stays 1000 when blocked, already a source, or with no drop in range.
			if (!this.IsBlocked(world, nx, ny, nz) && !(Block.list[world.GetBlock(nx, ny, nz).type].blockMaterial == this.blockMaterial && world.GetBlock(nx, ny, nz).meta == 0))
			{
				if (!this.IsBlocked(world, nx, ny - 1, nz))
				{
					this.flowCosts[i] = 0;
				}
				else
				{
					this.flowCosts[i] = this.CalculateFlowCost(world, nx, ny, nz, 1, i);
				}
			}
		}
		int minCost = this.flowCosts[0];
		for (int j = 1; j < 4; j++)
		{
			if (this.flowCosts[j] < minCost)
			{
				minCost = this.flowCosts[j];
			}
		}
		// Every direction tied at the minimum is enabled: costs 1, 1000, 1, 1000 enable -x and -z.
		// If all four stay at 1000, all are enabled and FlowInto's own check decides.
		for (int k = 0; k < 4; k++)
		{
			this.flowDirections[k] = (this.flowCosts[k] == minCost);
		}
		// The returned array is the field itself, so the next call overwrites it.
		return this.flowDirections;
	}

	private bool IsBlocked(GameWorld world, int x, int y, int z)
	{
		BlockValue block = world.GetBlock(x, y, z);
		int type = block.type;
		// Type 0 never blocks.
		if (type == 0)
		{
			return false;
		}
		Block blockDef = Block.list[type];
		return blockDef.IsMovementBlocked(block, BlockFaceFlag.None);
	}

	private int GetSmallerLevel(GameWorld world, int x, int y, int z, int current)
	{
		BlockValue block = world.GetBlock(x, y, z);
		int level = this.GetFlowDecay(world, x, y, z, block);
		if (level < 0)
		{
			return current;
		}
		if (level == 0)
		{
			this.adjacentSourceCount++;
		}
		if (level >= 8)
		{
			level = 0;
		}
		// Keeps the smallest non-negative level. Falling neighbours count as level 0 here but are
		// not counted as sources.
		if (current >= 0 && level >= current)
		{
			return current;
		}
		return level;
	}

	private bool CanFlowInto(GameWorld world, int x, int y, int z, BlockValue blockValue)
	{
		BlockMaterial material = Block.list[blockValue.type].blockMaterial;
		// Liquid never flows into its own material, into lava, or into cells that block movement.
		return material != this.blockMaterial && material != BlockMaterial.Lava && !this.IsBlocked(world, x, y, z);
	}

	public override void OnBlockAdded(GameWorld _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAdded(_world, _chunk, _x, _y, _z, _blockValue);
		// Schedules a tick only when the added value is this block's own id.
		if (_blockValue.type == this.blockID)
		{
			_world.GetWBT().ScheduleBlockTick(new Vector3i(_x, _y, _z), this.blockID, this.GetTickRate());
		}
	}
}
