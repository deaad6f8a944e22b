public class BlockColumnIndex
{
	/// <summary>The index of a chunk's block column x, z (0 to 15 each).</summary>
	public static int GetIndex(int _x, int _z)
	{
		return _x + (_z << 4);
	}
}
