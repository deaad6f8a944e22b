/// <summary>
/// A block drawn by its shape as a whole (a tree, a column) rather than as terrain.
/// </summary>
public class BlockShapeBase : Block
{
	protected int fertileLevel;

	public virtual void OnTickUnlessFlagged(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockDestroyed(WorldBase _world, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	/// <summary>Whether a liquid may take this block's place.</summary>
	public virtual bool IsFluidReplaceable()
	{
		return true;
	}
}
