/// <summary>
/// Told when a tile entity changes; the data object is the tile entity's flags (an int): bit 1 a fuel
/// item began to burn, bit 4 an item was finished, 0 anything else.
/// </summary>
public interface ITileEntityChangedListener
{
	void OnTileEntityChanged(TileEntity _te, object _dataObject);
}
