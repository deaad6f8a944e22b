using UnityEngine;

/// <summary>
/// Rays through the voxels, and what the last one hit.
/// </summary>
public class Voxel
{
	public static WorldRayHitInfo voxelRayHitInfo = new WorldRayHitInfo();

	/// <summary>
	/// Walks the ray from block to block, up to _distance, and stops at the first block that is not
	/// air: its position, the point and the face where the ray enters it go to voxelRayHitInfo.
	/// Every block counts, whatever the layer mask; the ray has no thickness.
	/// </summary>
	public static bool Raycast(World _world, Ray _ray, float _distance, int _layerMask, float _radius)
	{
		float[] origin = { _ray.origin.x, _ray.origin.y, _ray.origin.z };
		float length = _ray.direction.magnitude;
		float[] dir = { _ray.direction.x / length, _ray.direction.y / length, _ray.direction.z / length };
		int[] cell = new int[3];
		int[] step = new int[3];
		float[] tMax = new float[3];
		float[] tDelta = new float[3];
		for (int a = 0; a < 3; a++)
		{
			cell[a] = Mathf.FloorToInt(origin[a]);
			step[a] = (dir[a] > 0f) ? 1 : -1;
			tDelta[a] = (dir[a] != 0f) ? System.Math.Abs(1f / dir[a]) : float.MaxValue;
			tMax[a] = (dir[a] != 0f) ? (((dir[a] > 0f) ? (cell[a] + 1 - origin[a]) : (origin[a] - cell[a])) * tDelta[a]) : float.MaxValue;
		}
		float t = 0f;
		int axis = -1;
		while (t <= _distance)
		{
			if (_world.GetBlock(cell[0], cell[1], cell[2]).type != 0)
			{
				Voxel.voxelRayHitInfo.hit.blockPos = new Vector3i(cell[0], cell[1], cell[2]);
				Voxel.voxelRayHitInfo.hit.pos = _ray.origin + new Vector3(dir[0], dir[1], dir[2]) * t;
				Voxel.voxelRayHitInfo.hit.blockFace = (axis < 0) ? BlockFace.None : new BlockFace[] { BlockFace.West, BlockFace.East, BlockFace.Bottom, BlockFace.Top, BlockFace.South, BlockFace.North }[axis * 2 + ((step[axis] > 0) ? 0 : 1)];
				return true;
			}
			axis = (tMax[0] < tMax[1]) ? ((tMax[0] < tMax[2]) ? 0 : 2) : ((tMax[1] < tMax[2]) ? 1 : 2);
			t = tMax[axis];
			cell[axis] += step[axis];
			tMax[axis] += tDelta[axis];
		}
		return false;
	}
}
