/// <summary>
/// The tile entity of a forge: fuel, metal to melt, the mold and the output. Weights are in
/// sixteenths. While a mold is in and there is metal, each second burns a second of fuel, melts one
/// input item into the forge (by its weight) and works cCastPerSecond of the melted metal into the
/// mold; a mold that has its target's weight gives one of its target to the output.
/// </summary>
public class TileEntityForge : TileEntityFueled
{
	/// <summary>Weight worked into the mold each second.</summary>
	private const int cCastPerSecond = 16;

	private ItemStack mold = ItemStack.Empty;

	private int metalInForge;

	private int metalForgedSoFar;

	public TileEntityForge(Chunk _chunk) : base(_chunk, 3)
	{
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

	/// <summary>With a mold and metal, a second burns fuel, melts an input item and works metal into the mold.</summary>
	protected override void workSecond(ref int _flags)
	{
		if (this.mold.IsEmpty() || this.metalInForge + this.GetInputWeight() == 0 || !this.burnSecond(ref _flags))
		{
			return;
		}
		int melting = System.Array.FindIndex(this.input, (ItemStack s) => !s.IsEmpty());
		_flags |= 2;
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
			_flags |= 4;
		}
	}
}
