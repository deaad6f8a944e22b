using LibNoise;

/// <summary>
/// The world's biome provider: one biome everywhere, stronger in some places than others (a slow
/// noise over the map); the terrain's hills grow with it.
/// </summary>
public class WorldBiomeProvider : IBiomeProvider
{
	public static readonly Biome Default = new Biome(1, "default", null);

	/// <summary>Blocks across one swell of the biome's intensity.</summary>
	private const float cIntensityScale = 128f;

	private FastNoise intensity;

	public WorldBiomeProvider(int _seed)
	{
		this.intensity = new FastNoise(_seed)
		{
			OctaveCount = 2
		};
	}

	public BiomeIntensity GetBiomeIntensityAt(int _x, int _z)
	{
		double n = this.intensity.GetValue((_x + 0.5) / WorldBiomeProvider.cIntensityScale, 0.5, (_z + 0.5) / WorldBiomeProvider.cIntensityScale);
		return new BiomeIntensity
		{
			biome1 = WorldBiomeProvider.Default.m_Id,
			biome1Intensity = (byte)System.Math.Max(1.0, System.Math.Min(255.0, 128.0 + n * 127.0))
		};
	}
}
