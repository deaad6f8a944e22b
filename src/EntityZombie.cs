using UnityEngine;

/// <summary>
/// A zombie: sent to a position, it walks there along the path that the path finder gives, block
/// by block.
/// </summary>
public class EntityZombie : EntityEnemy
{
	private const float cWalkSpeed = 3f;

	/// <summary>How far the path finder may search.</summary>
	private const float cPathDistance = 64f;

	public PathEntity path;

	public Vector3 investigatePosition;

	public void SetInvestigatePosition(Vector3 _pos)
	{
		this.investigatePosition = _pos;
		this.path = new Legacy.PathFinder(this.world, false, false, false, false, false, false).Calculate(this, Mathf.FloorToInt(_pos.x), Mathf.FloorToInt(_pos.y), Mathf.FloorToInt(_pos.z), EntityZombie.cPathDistance, false);
	}

	protected override void Update()
	{
		PathPoint next = (this.path != null) ? this.path.getCurrentPoint() : null;
		if (next != null)
		{
			Vector3 goal = next.ToVector3();
			Vector3 flat = new Vector3(goal.x - this.position.x, 0f, goal.z - this.position.z);
			float step = EntityZombie.cWalkSpeed * Time.deltaTime;
			if (flat.magnitude <= step)
			{
				this.position = goal;
				this.path.incrementPathIndex();
			}
			else
			{
				this.position = new Vector3(this.position.x, goal.y, this.position.z) + flat * (step / flat.magnitude);
				this.rotation = new Vector3(0f, (float)(System.Math.Atan2(flat.x, flat.z) * 180.0 / System.Math.PI), 0f);
			}
		}
		base.Update();
	}
}
