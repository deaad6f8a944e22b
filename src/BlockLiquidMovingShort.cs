/// <summary>
/// Moving liquid with flow range 3: levels step 0, 3, 6, so spreading stops two cells out.
/// </summary>
public class BlockLiquidMovingShort : BlockLiquidMoving
{
	public BlockLiquidMovingShort()
	{
	}

	public override byte GetFlowRange()
	{
		return 3;
	}
}
