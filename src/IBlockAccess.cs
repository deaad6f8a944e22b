/// <summary>
/// Implementers return the BlockValue found at integer x, y and z coordinates.
/// </summary>
public interface IBlockAccess
{
	BlockValue GetBlock(int _x, int _y, int _z);
}
