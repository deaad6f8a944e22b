using UnityEngine;

/// <summary>
/// The plane of an air drop: it flies straight on, drops its crate when it passes dropX and leaves
/// the world at endX.
/// </summary>
public class EntitySupplyPlane : Entity
{
	public float dropX;

	public float endX;

	private bool bDropped;

	protected override void Update()
	{
		if (this.world != null)
		{
			this.position += this.motion * Time.deltaTime;
			if (!this.bDropped && this.position.x >= this.dropX)
			{
				this.bDropped = true;
				this.world.SpawnEntityInWorld(EntityFactory.CreateEntity(EntityClass.FromString("supplyCrate"), this.position), false);
			}
			if (this.position.x >= this.endX)
			{
				this.MarkToUnload();
			}
		}
		base.Update();
	}
}
