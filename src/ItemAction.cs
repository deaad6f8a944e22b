using System.Collections.Generic;

/// <summary>
/// What an item does when used or when it attacks, with the buffs that it gives.
/// </summary>
public class ItemAction
{
	public List<MultiBuffClassAction> BuffActions;

	/// <summary>What the item does when the entity that holds it uses it.</summary>
	public virtual void ExecuteAction(EntityAlive _holder)
	{
	}
}
