/*
 * Holds per-biome colour spectrums and cloud textures and blends them into sun, sunlight, sky and
 * fog colours around the current player. The constructor fills a 256-row table and loads default
 * row 0 before any biome, so biomes without their own assets can copy it. Update stores the
 * current biome intensity, from the biome provider when one is set and otherwise from the player.
 * Every getter reads that stored value.
 */
using UnityEngine;

public class WorldColorSpectrums
{
	public WorldColorSpectrums(World _world, IBiomeProvider _biomeProvider)
	{
		this.biomeProvider = _biomeProvider;
		// Rows are indexed directly by byte biome id, covering ids 0 to 255.
		this.spectrums = new ColorSpectrum[256][];
		this.clouds = new Texture2D[256];
		for (int i = 0; i < this.spectrums.GetLength(0); i++)
		{
			// Four slots per biome: 0 sun, 1 sunlight, 2 sky, 3 fog, as filled by LoadEnvironment.
			this.spectrums[i] = new ColorSpectrum[4];
		}
		// Row 0 comes from the spectrum folder root and must load first, because later biomes copy
		// it when their folder lacks a sun texture.
		this.LoadEnvironment(0, null);
		foreach (Biome biome in _world.Biomes.GetBiomeMap().Values)
		{
			this.LoadEnvironment(biome.m_Id, biome.m_SpectrumName);
		}
		this.curBiomeId = 0;
	}

	public void Update(EntityPlayer _currentPlayer)
	{
		// Spectators keep the last stored intensity and biome.
		if (!_currentPlayer.IsSpectator)
		{
			Biome biome = _currentPlayer.biomeStandingOn;
			// The stored biome changes only when the player stands on a different, non-null biome.
			if (biome != null && (this.curBiomeStandingOn == null || !biome.Equals(this.curBiomeStandingOn)))
			{
				this.curBiomeStandingOn = biome;
				this.curBiomeId = biome.m_Id;
			}
			if (this.biomeProvider != null)
			{
				Vector3 position = _currentPlayer.GetPosition();
				// A provider's intensity at the x/z block position takes precedence over the
				// player's own biome data.
				this.biomeIntensityCur = this.biomeProvider.GetBiomeIntensityAt(GameUtils.toBlockXZ(position.x), GameUtils.toBlockXZ(position.z));
				return;
			}
			this.biomeIntensityCur = _currentPlayer.biomeData.biomeIntensity;
		}
	}

	private void LoadEnvironment(byte _biomeId, string _spectrumName)
	{
		// A null name means the folder root, which is used for the default row.
		string folder = "Textures/Environment/Spectrums/" + ((_spectrumName != null) ? (_spectrumName + "/") : string.Empty);
		// The sun texture alone decides whether this biome gets its own four spectrums or shares
		// row 0's.
		if (!ColorSpectrum.Exists(folder + "sun"))
		{
			this.spectrums[_biomeId][0] = this.spectrums[0][0];
			this.spectrums[_biomeId][1] = this.spectrums[0][1];
			this.spectrums[_biomeId][2] = this.spectrums[0][2];
			this.spectrums[_biomeId][3] = this.spectrums[0][3];
			this.clouds[_biomeId] = this.clouds[0];
			return;
		}
		// Clouds are optional even when spectrums exist and fall back to row 0's texture.
		Texture2D texture2D = Resources.Load(folder + "clouds", typeof(Texture2D)) as Texture2D;
		if (texture2D != null)
		{
			this.clouds[_biomeId] = texture2D;
		}
		else
		{
			this.clouds[_biomeId] = this.clouds[0];
		}
		this.spectrums[_biomeId][0] = new ColorSpectrum(folder + "sun");
		this.spectrums[_biomeId][1] = new ColorSpectrum(folder + "sunlight");
		this.spectrums[_biomeId][2] = new ColorSpectrum(folder + "sky");
		this.spectrums[_biomeId][3] = new ColorSpectrum(folder + "fog");
	}

	public Texture2D GetClouds(int _idx)
	{
		// Index 0 selects biome1's clouds, and any other index selects biome2's.
		if (_idx == 0)
		{
			return this.clouds[this.biomeIntensityCur.biome1];
		}
		return this.clouds[this.biomeIntensityCur.biome2];
	}

	public float GetCloudsFadeIntensity()
	{
		// Gives biome2's share of the two biome intensities: 55 against 200 gives 55/255, about
		// 0.22. A zero share returns 0 without dividing.
		if (this.biomeIntensityCur.biome2Intensity == 0)
		{
			return 0f;
		}
		return (float)this.biomeIntensityCur.biome2Intensity / (this.biomeIntensityCur.biome2Intensity + this.biomeIntensityCur.biome1Intensity);
	}

	public Color GetFogColor(float _idx)
	{
		// Dividing by 255 scales each intensity, and the later division by the weight sum cancels
		// that factor, leaving relative shares.
		float biome1Weight = this.biomeIntensityCur.biome1Intensity / 255f;
		float biome2Weight = this.biomeIntensityCur.biome2Intensity / 255f;
		float dustWeight = this.biomeIntensityCur.riverIntensity / 255f;
		float winterWeight = this.biomeIntensityCur.roadIntensity / 255f;
		// Fog uses slot 3 of four rows, biome1, biome2, biomeForDust and biomeIsWinter, each
		// sampled at the same _idx, which must lie in [0,1).
		Color blend = this.spectrums[this.biomeIntensityCur.biome1][3].GetValue(_idx) * biome1Weight + this.spectrums[this.biomeIntensityCur.biome2][3].GetValue(_idx) * biome2Weight + this.spectrums[this.biomeIntensityCur.biomeForDust][3].GetValue(_idx) * dustWeight + this.spectrums[this.biomeIntensityCur.biomeIsWinter][3].GetValue(_idx) * winterWeight;
		// Dividing by the weight sum normalises the blend; with no weight at all the default
		// row's colour is used. Example: 200 and 55 give weights of about 0.78 and 0.22.
		return (biome1Weight + biome2Weight + dustWeight + winterWeight > 0f) ? blend / (biome1Weight + biome2Weight + dustWeight + winterWeight) : this.spectrums[0][3].GetValue(_idx);
	}

	public Color GetSunlightColor(float _idx)
	{
		// Same normalised four-row blend as GetFogColor, over sunlight slot 1.
		float biome1Weight = this.biomeIntensityCur.biome1Intensity / 255f;
		float biome2Weight = this.biomeIntensityCur.biome2Intensity / 255f;
		float dustWeight = this.biomeIntensityCur.riverIntensity / 255f;
		float winterWeight = this.biomeIntensityCur.roadIntensity / 255f;
		Color blend = this.spectrums[this.biomeIntensityCur.biome1][1].GetValue(_idx) * biome1Weight + this.spectrums[this.biomeIntensityCur.biome2][1].GetValue(_idx) * biome2Weight + this.spectrums[this.biomeIntensityCur.biomeForDust][1].GetValue(_idx) * dustWeight + this.spectrums[this.biomeIntensityCur.biomeIsWinter][1].GetValue(_idx) * winterWeight;
		return (biome1Weight + biome2Weight + dustWeight + winterWeight > 0f) ? blend / (biome1Weight + biome2Weight + dustWeight + winterWeight) : this.spectrums[0][1].GetValue(_idx);
	}

	public Color GetSunColor(float _idx)
	{
		// Same blend as GetFogColor, over sun slot 0.
		float biome1Weight = this.biomeIntensityCur.biome1Intensity / 255f;
		float biome2Weight = this.biomeIntensityCur.biome2Intensity / 255f;
		float dustWeight = this.biomeIntensityCur.riverIntensity / 255f;
		float winterWeight = this.biomeIntensityCur.roadIntensity / 255f;
		Color blend = this.spectrums[this.biomeIntensityCur.biome1][0].GetValue(_idx) * biome1Weight + this.spectrums[this.biomeIntensityCur.biome2][0].GetValue(_idx) * biome2Weight + this.spectrums[this.biomeIntensityCur.biomeForDust][0].GetValue(_idx) * dustWeight + this.spectrums[this.biomeIntensityCur.biomeIsWinter][0].GetValue(_idx) * winterWeight;
		return (biome1Weight + biome2Weight + dustWeight + winterWeight > 0f) ? blend / (biome1Weight + biome2Weight + dustWeight + winterWeight) : this.spectrums[0][0].GetValue(_idx);
	}

	public Color GetSkyColor(float _idx)
	{
		// Same blend as GetFogColor, over sky slot 2.
		float biome1Weight = this.biomeIntensityCur.biome1Intensity / 255f;
		float biome2Weight = this.biomeIntensityCur.biome2Intensity / 255f;
		float dustWeight = this.biomeIntensityCur.riverIntensity / 255f;
		float winterWeight = this.biomeIntensityCur.roadIntensity / 255f;
		Color blend = this.spectrums[this.biomeIntensityCur.biome1][2].GetValue(_idx) * biome1Weight + this.spectrums[this.biomeIntensityCur.biome2][2].GetValue(_idx) * biome2Weight + this.spectrums[this.biomeIntensityCur.biomeForDust][2].GetValue(_idx) * dustWeight + this.spectrums[this.biomeIntensityCur.biomeIsWinter][2].GetValue(_idx) * winterWeight;
		return (biome1Weight + biome2Weight + dustWeight + winterWeight > 0f) ? blend / (biome1Weight + biome2Weight + dustWeight + winterWeight) : this.spectrums[0][2].GetValue(_idx);
	}

	/// <summary>
	/// Rows without their own assets share row 0's ColorSpectrum objects.
	/// </summary>
	private ColorSpectrum[][] spectrums;

	private Texture2D[] clouds;

	private Biome curBiomeStandingOn;

	private IBiomeProvider biomeProvider;

	private byte curBiomeId;

	/// <summary>
	/// Set only by Update and read by every colour and cloud getter.
	/// </summary>
	private BiomeIntensity biomeIntensityCur;
}
