using System.Collections.Generic;

/// <summary>
/// A tile entity that burns fuel for its work (campfire, forge): its fuel slots, the fuel item that
/// burns and the seconds that it has left, the input that it works and its output. It works in whole seconds of world time since its last
/// tick, whoever ticks it (the world each tick, its window once a second), so they share one time
/// base. Its listeners hear what a second did (flags: 1 a fuel item began to burn, 2 metal was
/// worked, 4 an item was finished).
/// </summary>
public abstract class TileEntityFueled : TileEntity
{
	/// <summary>World ticks in a second.</summary>
	private const int cTicksPerSecond = 20;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	protected ItemStack[] fuel = new ItemStack[3];

	protected ItemStack[] input;

	protected ItemStack output = ItemStack.Empty;

	private int fuelLeft;

	private ItemValue burningItemValue = ItemValue.None;

	private ulong lastTickTime;

	public TileEntityFueled(Chunk _chunk, int _inputSlots) : base(_chunk)
	{
		this.input = new ItemStack[_inputSlots];
	}

	public ItemStack[] GetFuel()
	{
		return this.fuel;
	}

	public void SetFuel(ItemStack[] _fuel)
	{
		this.fuel = ItemStack.Clone(_fuel);
		this.setModified(0);
	}

	public ItemStack[] GetInput()
	{
		return this.input;
	}

	public void SetInput(ItemStack[] _input)
	{
		this.input = ItemStack.Clone(_input);
		this.setModified(0);
	}

	public ItemStack GetOutput()
	{
		return this.output;
	}

	public void SetOutput(ItemStack _output)
	{
		this.output = _output;
		this.setModified(0);
	}

	/// <summary>Seconds left of the fuel item that burns; the same for every player.</summary>
	public int GetFuelLeft(ulong _playerId)
	{
		return this.fuelLeft;
	}

	/// <summary>Seconds of fuel in the fuel slots.</summary>
	public int GetFuelInStorage()
	{
		int seconds = 0;
		foreach (ItemStack stack in this.fuel)
		{
			if (!stack.IsEmpty())
			{
				seconds += ItemClass.GetFuelValue(stack.itemValue) * stack.count;
			}
		}
		return seconds;
	}

	public ItemValue GetBurningItemValue()
	{
		return this.burningItemValue;
	}

	public override void UpdateTick(World _world)
	{
		if (this.lastTickTime == 0)
		{
			this.lastTickTime = _world.gameTime;
		}
		int flags = 0;
		for (; _world.gameTime - this.lastTickTime >= TileEntityFueled.cTicksPerSecond; this.lastTickTime += TileEntityFueled.cTicksPerSecond)
		{
			this.workSecond(ref flags);
		}
		if (flags != 0)
		{
			this.setModified(flags);
		}
	}

	/// <summary>One second of the tile entity's work.</summary>
	protected abstract void workSecond(ref int _flags);

	/// <summary>Burns a second of fuel, lighting the next fuel item when the one that burns is spent; false when there is none.</summary>
	protected bool burnSecond(ref int _flags)
	{
		if (this.fuelLeft == 0)
		{
			int slot = System.Array.FindIndex(this.fuel, (ItemStack s) => !s.IsEmpty());
			if (slot < 0)
			{
				return false;
			}
			this.burningItemValue = this.fuel[slot].itemValue;
			this.fuelLeft = ItemClass.GetFuelValue(this.burningItemValue);
			if (--this.fuel[slot].count == 0)
			{
				this.fuel[slot] = ItemStack.Empty.Clone();
			}
			_flags |= 1;
		}
		this.fuelLeft--;
		return true;
	}

	protected void setModified(int _flags)
	{
		foreach (ITileEntityChangedListener listener in this.listeners.ToArray())
		{
			listener.OnTileEntityChanged(this, _flags);
		}
	}
}
