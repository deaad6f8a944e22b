/*
 * A container whose hit details object is created with it, so it never starts out null.
 */
using UnityEngine;

public class WorldRayHitInfo
{
	public class HitInfoDetails
	{
		public Vector3 pos;

		public Vector3i blockPos;

		public BlockFace blockFace;
	}

	public HitInfoDetails hit = new HitInfoDetails();
}
