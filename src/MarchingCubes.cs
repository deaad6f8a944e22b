/// <summary>
/// The densities of the terrain's surface: negative inside the terrain, positive in the air.
/// </summary>
public class MarchingCubes
{
	public const sbyte DensityAir = sbyte.MaxValue;

	public const sbyte DensityTerrain = sbyte.MinValue;
}
