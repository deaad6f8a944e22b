/// <summary>
/// Repairing a block: how much damage one use takes off.
/// </summary>
public class ItemActionRepair : ItemAction
{
	public float repairAmount;

	public float GetRepairAmount()
	{
		return this.repairAmount;
	}
}
