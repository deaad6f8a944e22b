/// <summary>
/// A block as the chunks store it, in one rawData: type in bits 0-11, meta in 12-15, meta2 in 16-19,
/// rotation in 20-23 and damage in 24-31.
/// </summary>
public struct BlockValue
{
	public static BlockValue Air = new BlockValue(0u);

	/// <summary>What ChunkBlockAccess reads outside the world's heights; the loader sets it.</summary>
	public static BlockValue whiteStone;

	public uint rawData;

	public BlockValue(uint _rawData)
	{
		this.rawData = _rawData;
	}

	public int type
	{
		get { return (int)(this.rawData & 0xFFFu); }
		set { this.rawData = (this.rawData & ~0xFFFu) | ((uint)value & 0xFFFu); }
	}

	public byte meta
	{
		get { return (byte)((this.rawData >> 12) & 0xFu); }
		set { this.rawData = (this.rawData & ~0xF000u) | (((uint)value & 0xFu) << 12); }
	}

	public byte meta2
	{
		get { return (byte)((this.rawData >> 16) & 0xFu); }
		set { this.rawData = (this.rawData & ~0xF0000u) | (((uint)value & 0xFu) << 16); }
	}

	public byte rotation
	{
		get { return (byte)((this.rawData >> 20) & 0xFu); }
		set { this.rawData = (this.rawData & ~0xF00000u) | (((uint)value & 0xFu) << 20); }
	}

	public byte damage
	{
		get { return (byte)(this.rawData >> 24); }
		set { this.rawData = (this.rawData & 0xFFFFFFu) | ((uint)value << 24); }
	}

	public bool IsEmpty()
	{
		return this.type == 0;
	}

	public ItemValue ToItemValue()
	{
		ItemValue itemValue = new ItemValue();
		itemValue.type = this.type;
		itemValue.blockinst = this.meta;
		return itemValue;
	}

	/// <summary>The decal on one face of the block: its texture, whether it shows, and the face.</summary>
	public byte decalTex;

	public bool hasDecal;

	public BlockFace decalFace;

	public override bool Equals(object _o)
	{
		return _o is BlockValue && ((BlockValue)_o).rawData == this.rawData && ((BlockValue)_o).decalTex == this.decalTex && ((BlockValue)_o).hasDecal == this.hasDecal && ((BlockValue)_o).decalFace == this.decalFace;
	}

	public override int GetHashCode()
	{
		return (int)this.rawData;
	}

	public override string ToString()
	{
		return "id=" + this.type + " r=" + this.rotation + " d=" + this.damage + " m=" + this.meta + " m2=" + this.meta2;
	}
}
