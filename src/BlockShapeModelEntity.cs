/// <summary>
/// A block drawn as a model (a tree, a crate): it blocks movement but lets light through.
/// </summary>
public class BlockShapeModelEntity : BlockShape
{
	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return true;
	}
}
