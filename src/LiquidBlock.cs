/// <summary>
/// A liquid, moving or still; its meta is its level.
/// </summary>
public class LiquidBlock : Block
{
	/// <summary>The level of the liquid at the position, or -1 where there is no liquid of this one's material.</summary>
	public int GetFlowDecay(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (Block.list[_blockValue.type].blockMaterial != this.blockMaterial)
		{
			return -1;
		}
		return _blockValue.meta;
	}
}
