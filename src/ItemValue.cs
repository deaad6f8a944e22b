/// <summary>
/// An item as a stack holds it: its type (a block id below Block.BlockIdRange, else an item id), the
/// block's texture instance, its meta and how much it was used.
/// </summary>
public struct ItemValue
{
	public static ItemValue None = new ItemValue();

	public int type;

	public byte blockinst;

	public byte meta;

	public int usetimes;

	/// <summary>type in bits 0-15, blockinst in 16-23, meta in 24-31.</summary>
	public ItemValue(int _rawData)
	{
		this.type = _rawData & 0xFFFF;
		this.blockinst = (byte)((_rawData >> 16) & 0xFF);
		this.meta = (byte)((_rawData >> 24) & 0xFF);
		this.usetimes = 0;
	}

	public uint rawData
	{
		get { return (uint)(this.type & 0xFFFF) | ((uint)this.blockinst << 16) | ((uint)this.meta << 24); }
	}

	public BlockValue ToBlockValue()
	{
		if (this.type <= 0 || this.type >= Block.BlockIdRange)
		{
			return BlockValue.Air;
		}
		BlockValue blockValue = new BlockValue((uint)this.type);
		blockValue.meta = this.blockinst;
		return blockValue;
	}
}
