/// <summary>
/// The blocks around a block being meshed, by their offset from it.
/// </summary>
public interface INeighborBlockCache
{
	BlockValue Get(int _x, int _y, int _z);
}
