using UnityEngine;

public class WorldRayHitInfo
{
	public class HitInfoDetails
	{
		public Vector3 pos;

		public BlockFace blockFace;
	}

	public HitInfoDetails hit = new HitInfoDetails();
}
