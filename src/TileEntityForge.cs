using System.Collections.Generic;

/// <summary>
/// The tile entity of a forge: fuel, metal to melt, the mold and the output. Weights are in
/// sixteenths. While a mold is in and there is metal, each second burns a second of fuel, melts one
/// input item into the forge (by its weight) and works cCastPerSecond of the melted metal into the
/// mold; a mold that has its target's weight gives one of its target to the output. Its listeners
/// hear each working second (flags: 1 a fuel item began to burn, 2 metal was worked, 4 a cast is done).
/// </summary>
public class TileEntityForge : TileEntity
{
	private const int cTicksPerSecond = 20;

	/// <summary>Weight worked into the mold each second.</summary>
	private const int cCastPerSecond = 16;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	private ItemStack[] fuel = TileEntityCampfire.emptyStacks(3);

	private ItemStack[] input = TileEntityCampfire.emptyStacks(3);

	private ItemStack mold = ItemStack.Empty;

	private ItemStack output = ItemStack.Empty;

	private int fuelLeft;

	private ItemValue burningItemValue = ItemValue.None;

	private int metalInForge;

	private int metalForgedSoFar;

	private ulong lastTickTime;

	public TileEntityForge(Chunk _chunk) : base(_chunk)
	{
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

	public ItemStack GetMold()
	{
		return this.mold;
	}

	public void SetMold(ItemStack _mold)
	{
		this.mold = _mold;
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

	/// <summary>The weight of the metal items waiting in the input.</summary>
	public int GetInputWeight()
	{
		int weight = 0;
		foreach (ItemStack stack in this.input)
		{
			if (!stack.IsEmpty())
			{
				weight += ItemClass.GetWeight(stack.itemValue) * stack.count;
			}
		}
		return weight;
	}

	/// <summary>The weight of one of the mold's target, 0 without a mold.</summary>
	public int GetOutputWeight()
	{
		return this.mold.IsEmpty() ? 0 : ItemClass.GetWeight(ItemClass.list[this.mold.itemValue.type].MoldTarget);
	}

	public int GetCurrentMetalInForge(ulong _playerId)
	{
		return this.metalInForge;
	}

	public int GetMetalForgedSoFar(ulong _playerId)
	{
		return this.metalForgedSoFar;
	}

	public int GetFuelLeft(ulong _playerId)
	{
		return this.fuelLeft;
	}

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

	/// <summary>Works off the whole seconds of world time since the last tick, whoever calls it.</summary>
	public override void UpdateTick(World _world)
	{
		if (this.lastTickTime == 0)
		{
			this.lastTickTime = _world.gameTime;
		}
		int flags = 0;
		for (; _world.gameTime - this.lastTickTime >= TileEntityForge.cTicksPerSecond; this.lastTickTime += TileEntityForge.cTicksPerSecond)
		{
			if (this.mold.IsEmpty() || this.metalInForge + this.GetInputWeight() == 0)
			{
				continue;
			}
			if (this.fuelLeft == 0)
			{
				int slot = System.Array.FindIndex(this.fuel, (ItemStack s) => !s.IsEmpty());
				if (slot < 0)
				{
					continue;
				}
				this.burningItemValue = this.fuel[slot].itemValue;
				this.fuelLeft = ItemClass.GetFuelValue(this.burningItemValue);
				if (--this.fuel[slot].count == 0)
				{
					this.fuel[slot] = ItemStack.Empty.Clone();
				}
				flags |= 1;
			}
			this.fuelLeft--;
			int melting = System.Array.FindIndex(this.input, (ItemStack s) => !s.IsEmpty());
			flags |= 2;
			if (melting >= 0)
			{
				this.metalInForge += ItemClass.GetWeight(this.input[melting].itemValue);
				if (--this.input[melting].count == 0)
				{
					this.input[melting] = ItemStack.Empty.Clone();
				}
			}
			int cast = System.Math.Min(TileEntityForge.cCastPerSecond, this.metalInForge);
			this.metalInForge -= cast;
			this.metalForgedSoFar += cast;
			if (this.metalForgedSoFar >= this.GetOutputWeight())
			{
				this.metalForgedSoFar -= this.GetOutputWeight();
				ItemValue target = ItemClass.list[this.mold.itemValue.type].MoldTarget;
				this.output = new ItemStack(target, (this.output.IsEmpty() ? 0 : this.output.count) + 1);
				flags |= 4;
			}
		}
		if (flags != 0)
		{
			this.setModified(flags);
		}
	}

	private void setModified(int _flags)
	{
		foreach (ITileEntityChangedListener listener in this.listeners.ToArray())
		{
			listener.OnTileEntityChanged(this, _flags);
		}
	}
}
