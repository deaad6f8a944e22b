/// <summary>
/// The block of a forge: its tile entity keeps the fuel, the metal and the mold.
/// </summary>
public class BlockForge : BlockWorkstation
{
	public BlockForge() : base("Open", "forge")
	{
	}

	protected override TileEntity createTileEntity(Chunk _chunk)
	{
		return new TileEntityForge(_chunk);
	}
}
