/// <summary>
/// The block of a campfire: its tile entity keeps the fuel, the food and the utensil.
/// </summary>
public class BlockCampfire : BlockWorkstation
{
	public BlockCampfire() : base("Cook", "campfire")
	{
	}

	protected override TileEntity createTileEntity(Chunk _chunk)
	{
		return new TileEntityCampfire(_chunk);
	}
}
