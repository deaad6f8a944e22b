/// <summary>
/// A full solid cube: it blocks movement on every face and all light.
/// </summary>
public class BlockShapeCube : BlockShape
{
	public BlockShapeCube()
	{
		this.IsSolidCube = true;
		this.LightOpacity = 15;
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return true;
	}
}
