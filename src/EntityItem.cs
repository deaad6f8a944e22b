using UnityEngine;

/// <summary>
/// An item stack lying in the world until its lifetime (seconds) runs out.
/// </summary>
public class EntityItem : Entity
{
	public ItemStack itemStack;

	public float lifetime;

	protected override void Update()
	{
		base.Update();
		this.lifetime -= Time.deltaTime;
		if (this.lifetime <= 0f && this.world != null)
		{
			this.world.RemoveEntity(this.entityId);
		}
	}
}
