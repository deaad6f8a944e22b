public class ChunkDensityLayer
{
	/// <summary>The offset of a chunk's density column x, z (0 to 15 each) within a layer.</summary>
	public static int CalcOffset(int _x, int _z)
	{
		return _x + (_z << 4);
	}
}
