using System.Collections.Generic;

/// <summary>
/// A biome: its id, its name and the folder of its colour spectrums (null: the default ones).
/// </summary>
public class Biome
{
	public byte m_Id;

	public string m_Name;

	public string m_SpectrumName;

	public Biome(byte _id, string _name, string _spectrumName)
	{
		this.m_Id = _id;
		this.m_Name = _name;
		this.m_SpectrumName = _spectrumName;
	}
}

/// <summary>The world's biomes by id.</summary>
public class WorldBiomes
{
	private Dictionary<byte, Biome> biomes = new Dictionary<byte, Biome>();

	public void Add(Biome _biome)
	{
		this.biomes[_biome.m_Id] = _biome;
	}

	public Dictionary<byte, Biome> GetBiomeMap()
	{
		return this.biomes;
	}
}

/// <summary>
/// How much of which biomes a place has: two biomes with their intensities (0 to 255), and the
/// intensities of river and road with the biomes that they look like.
/// </summary>
public struct BiomeIntensity
{
	public static readonly BiomeIntensity None = new BiomeIntensity();

	public byte biome1;

	public byte biome2;

	public byte biome1Intensity;

	public byte biome2Intensity;

	public byte biomeForDust;

	public byte biomeIsWinter;

	public byte riverIntensity;

	public byte roadIntensity;
}

/// <summary>What biomes the world has at a place.</summary>
public interface IBiomeProvider
{
	BiomeIntensity GetBiomeIntensityAt(int _x, int _z);
}

/// <summary>What a player knows of the biomes where he stands.</summary>
public class BiomeData
{
	public BiomeIntensity biomeIntensity;
}

/// <summary>What the world is made with; the environment takes it as it is.</summary>
public class WorldCreationData
{
}
