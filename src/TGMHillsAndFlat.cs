/*
 * Builds a fixed-seed LibNoise graph in which a control noise chooses between low, flat billow
 * terrain and high, turbulent ridged hills, then scales the result by biome intensity.
 */
using LibNoise;
using LibNoise.Modifiers;

public class TGMHillsAndFlat : TGMAbstract
{
	public TGMHillsAndFlat()
	{
		int seed = 0;
		ScaleBiasOutput flat = new ScaleBiasOutput(new FastBillow
		{
			Frequency = 4.0
		})
		{
			Scale = 0.4,
			Bias = 1.0
		};
		ScaleBiasOutput ridged = new ScaleBiasOutput(new FastRidgedMultifractal(seed)
		{
			Frequency = 5.0
		})
		{
			Scale = 1.2,
			Bias = 4.0
		};
		ScaleBiasOutput hills = new ScaleBiasOutput(new FastTurbulence(ridged)
		{
			Power = 0.45,
			Frequency = 3.0,
			Roughness = 3
		})
		{
			Scale = 0.800000011920929,
			Bias = 9.0
		};
		Select select = new Select(new FastNoise(seed + 1)
		{
			Frequency = 3.0
		}, flat, hills);
		// Where the control value falls against the bounds 0 to 0.5 picks the source, and
		// EdgeFalloff blends the two near those bounds.
		select.SetBounds(0.0, 0.5);
		select.EdgeFalloff = 0.5;
		this.final = select;
	}

	/// <summary>
	/// Seeds are fixed at 0 and 1 in the constructor and stay unchanged here.
	/// </summary>
	public override void SetSeed(int _seed)
	{
	}

	public override float GetValue(float _x, float _z, float _biomeIntens)
	{
		// Equals intensity times (1 + noise): noise 0.5 at intensity 0.8 gives 1.2.
		return 1f * _biomeIntens + (float)this.final.GetValue(_x, 0.0, _z) * _biomeIntens;
	}

	private IModule final;
}
