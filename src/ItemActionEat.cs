/// <summary>
/// Eating or drinking: what the item gives.
/// </summary>
public class ItemActionEat : ItemAction
{
	/// <summary>
	/// The held item is eaten: its gains go to the stomach, the water and the stats, one is taken
	/// from the belt, and its buffs start.
	/// </summary>
	public override void ExecuteAction(EntityAlive _holder)
	{
		EntityPlayer player = _holder as EntityPlayer;
		if (player != null)
		{
			player.Stomach.LifeLevel = System.Math.Min(player.Stomach.MaxLifeLevel, player.Stomach.LifeLevel + this.GainFood);
			player.Water.LifeLevel = System.Math.Min(player.Water.MaxLifeLevel, player.Water.LifeLevel + this.GainWater);
		}
		_holder.Stats.Health.Value += this.GainHealth;
		_holder.Stats.Stamina.Value += this.GainStamina;
		_holder.Stats.Sickness.Value += this.GainSickness;
		_holder.Stats.Gassiness.Value += this.GainGas;
		_holder.inventory.DecHoldingItem();
		if (this.BuffActions != null)
		{
			foreach (MultiBuffClassAction action in this.BuffActions)
			{
				action.Execute(_holder.entityId, _holder);
			}
		}
	}

	public int GainHealth;

	public int GainStamina;

	public int GainFood;

	public int GainWater;

	public int GainSickness;

	public int GainGas;
}
