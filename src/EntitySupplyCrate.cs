using UnityEngine;

/// <summary>
/// The crate of an air drop: it falls under its parachute until it stands on a block.
/// </summary>
public class EntitySupplyCrate : Entity
{
	/// <summary>How fast the parachute lets it fall.</summary>
	private const float cFallSpeed = 8f;

	public bool onGround;

	protected override void Update()
	{
		if (this.world != null && !this.onGround)
		{
			float y = this.position.y - EntitySupplyCrate.cFallSpeed * Time.deltaTime;
			int below = Mathf.FloorToInt(y);
			if (this.world.GetBlock(Mathf.FloorToInt(this.position.x), below, Mathf.FloorToInt(this.position.z)).type != 0)
			{
				y = below + 1;
				this.onGround = true;
			}
			this.position = new Vector3(this.position.x, y, this.position.z);
		}
		base.Update();
	}
}
