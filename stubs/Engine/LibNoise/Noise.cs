// Replacement for the LibNoise modules that the terrain uses (own code, written from its callers):
// seeded gradient noise summed over octaves (FastNoise), its billow and ridged-multifractal forms,
// turbulence that displaces its source's input, and in LibNoise.Modifiers a scale-and-bias and a
// select that blends two sources at the edges of a band of its control's values.
using System;

namespace LibNoise
{
	public interface IModule
	{
		double GetValue(double _x, double _y, double _z);
	}

	/// <summary>Gradient noise at a point: 0 at whole coordinates, smooth in between, about -1 to 1.</summary>
	internal static class GradientNoise
	{
		public static double Value(double _x, double _y, double _z, int _seed)
		{
			int x0 = (int)Math.Floor(_x), y0 = (int)Math.Floor(_y), z0 = (int)Math.Floor(_z);
			double fx = _x - x0, fy = _y - y0, fz = _z - z0;
			double sx = GradientNoise.fade(fx), sy = GradientNoise.fade(fy), sz = GradientNoise.fade(fz);
			double result = 0.0;
			for (int i = 0; i < 8; i++)
			{
				int dx = i & 1, dy = (i >> 1) & 1, dz = (i >> 2) & 1;
				double weight = (dx == 1 ? sx : 1.0 - sx) * (dy == 1 ? sy : 1.0 - sy) * (dz == 1 ? sz : 1.0 - sz);
				result += weight * GradientNoise.gradient(x0 + dx, y0 + dy, z0 + dz, _seed, fx - dx, fy - dy, fz - dz);
			}
			return result * 1.5;
		}

		private static double fade(double _t)
		{
			return _t * _t * _t * (_t * (_t * 6.0 - 15.0) + 10.0);
		}

		/// <summary>The dot product of the lattice point's pseudo-random gradient with the offset.</summary>
		private static double gradient(int _x, int _y, int _z, int _seed, double _dx, double _dy, double _dz)
		{
			int h = (1619 * _x + 31337 * _y + 6971 * _z + 1013 * _seed) & 0x7fffffff;
			h = (h >> 13) ^ h;
			h = (h * (h * h * 60493 + 19990303) + 1376312589) & 0x7fffffff;
			switch (h % 12)
			{
			case 0: return _dx + _dy;
			case 1: return -_dx + _dy;
			case 2: return _dx - _dy;
			case 3: return -_dx - _dy;
			case 4: return _dx + _dz;
			case 5: return -_dx + _dz;
			case 6: return _dx - _dz;
			case 7: return -_dx - _dz;
			case 8: return _dy + _dz;
			case 9: return -_dy + _dz;
			case 10: return _dy - _dz;
			default: return -_dy - _dz;
			}
		}
	}

	/// <summary>Octaves of gradient noise, each twice the frequency and half the amplitude of the one before.</summary>
	public class FastNoise : IModule
	{
		public double Frequency = 1.0;

		public double Lacunarity = 2.0;

		public double Persistence = 0.5;

		public int OctaveCount = 6;

		public int Seed;

		public FastNoise() : this(0)
		{
		}

		public FastNoise(int _seed)
		{
			this.Seed = _seed;
		}

		public virtual double GetValue(double _x, double _y, double _z)
		{
			double value = 0.0, amplitude = 1.0;
			_x *= this.Frequency;
			_y *= this.Frequency;
			_z *= this.Frequency;
			for (int octave = 0; octave < this.OctaveCount; octave++)
			{
				value += this.octave(GradientNoise.Value(_x, _y, _z, this.Seed + octave)) * amplitude;
				_x *= this.Lacunarity;
				_y *= this.Lacunarity;
				_z *= this.Lacunarity;
				amplitude *= this.Persistence;
			}
			return value;
		}

		protected virtual double octave(double _noise)
		{
			return _noise;
		}
	}

	/// <summary>Billowy noise: each octave is folded (2|n| - 1), giving rounded lumps.</summary>
	public class FastBillow : FastNoise
	{
		public FastBillow() : base(0)
		{
		}

		public FastBillow(int _seed) : base(_seed)
		{
		}

		public override double GetValue(double _x, double _y, double _z)
		{
			return base.GetValue(_x, _y, _z) + 0.5;
		}

		protected override double octave(double _noise)
		{
			return 2.0 * Math.Abs(_noise) - 1.0;
		}
	}

	/// <summary>Ridged multifractal noise: sharp ridges where the noise crosses 0, each octave weighted by the one before.</summary>
	public class FastRidgedMultifractal : IModule
	{
		public double Frequency = 1.0;

		public double Lacunarity = 2.0;

		public int OctaveCount = 6;

		public int Seed;

		public FastRidgedMultifractal() : this(0)
		{
		}

		public FastRidgedMultifractal(int _seed)
		{
			this.Seed = _seed;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double value = 0.0, weight = 1.0, spectral = 1.0;
			_x *= this.Frequency;
			_y *= this.Frequency;
			_z *= this.Frequency;
			for (int octave = 0; octave < this.OctaveCount; octave++)
			{
				double signal = 1.0 - Math.Abs(GradientNoise.Value(_x, _y, _z, this.Seed + octave));
				signal *= signal * weight;
				weight = Math.Max(0.0, Math.Min(1.0, signal * 2.0));
				value += signal * spectral;
				spectral /= this.Lacunarity;
				_x *= this.Lacunarity;
				_y *= this.Lacunarity;
				_z *= this.Lacunarity;
			}
			return value * 1.25 - 1.0;
		}
	}

	/// <summary>Moves its source's input point by three noises (one per axis) scaled by Power.</summary>
	public class FastTurbulence : IModule
	{
		public double Power = 1.0;

		public int Seed;

		private IModule source;

		private FastNoise[] distort = new FastNoise[] { new FastNoise(0), new FastNoise(1), new FastNoise(2) };

		public FastTurbulence(IModule _source)
		{
			this.source = _source;
		}

		public double Frequency
		{
			get { return this.distort[0].Frequency; }
			set
			{
				foreach (FastNoise noise in this.distort)
				{
					noise.Frequency = value;
				}
			}
		}

		/// <summary>The octaves of the distorting noises.</summary>
		public int Roughness
		{
			get { return this.distort[0].OctaveCount; }
			set
			{
				foreach (FastNoise noise in this.distort)
				{
					noise.OctaveCount = value;
				}
			}
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double dx = _x + this.distort[0].GetValue(_x + 0.1895, _y + 0.9936, _z + 0.4782) * this.Power;
			double dy = _y + this.distort[1].GetValue(_x + 0.4046, _y + 0.2763, _z + 0.9634) * this.Power;
			double dz = _z + this.distort[2].GetValue(_x + 0.8215, _y + 0.1712, _z + 0.0615) * this.Power;
			return this.source.GetValue(dx, dy, dz);
		}
	}
}

namespace LibNoise.Modifiers
{
	/// <summary>Its source's value times Scale, plus Bias.</summary>
	public class ScaleBiasOutput : IModule
	{
		public double Scale = 1.0;

		public double Bias;

		private IModule source;

		public ScaleBiasOutput(IModule _source)
		{
			this.source = _source;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return this.source.GetValue(_x, _y, _z) * this.Scale + this.Bias;
		}
	}

	/// <summary>
	/// The second source where the control lies between the bounds, the first elsewhere; within
	/// EdgeFalloff of a bound the two are blended along an s-curve.
	/// </summary>
	public class Select : IModule
	{
		public double EdgeFalloff;

		private IModule control;

		private IModule source1;

		private IModule source2;

		private double lower = -1.0;

		private double upper = 1.0;

		public Select(IModule _control, IModule _source1, IModule _source2)
		{
			this.control = _control;
			this.source1 = _source1;
			this.source2 = _source2;
		}

		public void SetBounds(double _lower, double _upper)
		{
			this.lower = _lower;
			this.upper = _upper;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double c = this.control.GetValue(_x, _y, _z);
			double falloff = Math.Min(this.EdgeFalloff, (this.upper - this.lower) / 2.0);
			if (falloff > 0.0)
			{
				if (c < this.lower - falloff || c > this.upper + falloff)
				{
					return this.source1.GetValue(_x, _y, _z);
				}
				if (c < this.lower + falloff)
				{
					return this.blend(_x, _y, _z, (c - (this.lower - falloff)) / (2.0 * falloff));
				}
				if (c > this.upper - falloff)
				{
					return this.blend(_x, _y, _z, ((this.upper + falloff) - c) / (2.0 * falloff));
				}
				return this.source2.GetValue(_x, _y, _z);
			}
			return (c < this.lower || c > this.upper) ? this.source1.GetValue(_x, _y, _z) : this.source2.GetValue(_x, _y, _z);
		}

		private double blend(double _x, double _y, double _z, double _t)
		{
			_t = _t * _t * (3.0 - 2.0 * _t);
			return this.source1.GetValue(_x, _y, _z) * (1.0 - _t) + this.source2.GetValue(_x, _y, _z) * _t;
		}
	}
}
