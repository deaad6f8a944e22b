/// <summary>
/// What the last ray through the voxels hit.
/// </summary>
public class Voxel
{
	public static WorldRayHitInfo voxelRayHitInfo = new WorldRayHitInfo();
}
