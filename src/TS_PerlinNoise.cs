using System;

public class TS_PerlinNoise
{
	public TS_PerlinNoise(int seed)
	{
		Random random = new Random(seed);
		// The permutation is stored twice, so lookups like p[p[x]+y+1] reach at most index 511
		// without wrapping.
		this.p = new int[512];
		int[] array = new int[256];
		for (int i = 0; i < 256; i++)
		{
			array[i] = i;
		}
		for (int j = 0; j < 256; j++)
		{
			// The upper bound is exclusive, so swap partners range from 0 to 254.
			int num = random.Next(0, 255);
			num = ((num < 0) ? (-num) : num);
			int num2 = array[j];
			array[j] = array[num];
			array[num] = num2;
		}
		for (int k = 0; k < 256; k++)
		{
			this.p[k] = (this.p[k + 256] = array[k]);
		}
	}

	public float noise(float x, float y, float z)
	{
		// Lattice cells are masked to 0–255, so the noise repeats every 256 units on each axis.
		int num = (int)TeraMath.fastFloor((float)x) & 255;
		int num2 = (int)TeraMath.fastFloor((float)y) & 255;
		int num3 = (int)TeraMath.fastFloor((float)z) & 255;
		// This leaves the position within the cell, in [0, 1).
		x -= TeraMath.fastFloor((float)x);
		y -= TeraMath.fastFloor((float)y);
		z -= TeraMath.fastFloor((float)z);
		float t = this.fade(x);
		float t2 = this.fade(y);
		float t3 = this.fade(z);
		int num4 = this.p[num] + num2;
		int num5 = this.p[num4] + num3;
		int num6 = this.p[num4 + 1] + num3;
		int num7 = this.p[num + 1] + num2;
		int num8 = this.p[num7] + num3;
		int num9 = this.p[num7 + 1] + num3;
		return this.lerp(t3, this.lerp(t2, this.lerp(t, this.grad(this.p[num5], x, y, z), this.grad(this.p[num8], x - 1f, y, z)), this.lerp(t, this.grad(this.p[num6], x, y - 1f, z), this.grad(this.p[num9], x - 1f, y - 1f, z))), this.lerp(t2, this.lerp(t, this.grad(this.p[num5 + 1], x, y, z - 1f), this.grad(this.p[num8 + 1], x - 1f, y, z - 1f)), this.lerp(t, this.grad(this.p[num6 + 1], x, y - 1f, z - 1f), this.grad(this.p[num9 + 1], x - 1f, y - 1f, z - 1f))));
	}

	public float fBm(float x, float y, float z)
	{
		float num = 0f;
		// Amplitudes are cached per octave count, and setOctaves forces a rebuild.
		if (this.recalcFractalAmp)
		{
			this.fractalAmp = new float[this.Octaves];
			for (int i = 0; i < this.Octaves; i++)
			{
				// Octave i has amplitude 2.1379201^(-0.836281·i). Example: octave 1 ≈ 0.53.
				this.fractalAmp[i] = (float)Math.Pow((double)2.1379201f, (double)(-0.836281f * (float)i));
			}
			this.recalcFractalAmp = false;
		}
		for (int i = 0; i < this.Octaves; i++)
		{
			num += this.noise(x, y, z) * this.fractalAmp[i];
			// Each octave multiplies frequency by the lacunarity.
			x *= 2.1379201f;
			y *= 2.1379201f;
			z *= 2.1379201f;
		}
		// The sum is not normalised, so its range widens as octaves are added. Zero octaves return
		// 0.
		return num;
	}

	private float fade(float t)
	{
		// The curve 6t⁵−15t⁴+10t³ has zero first and second derivatives at 0 and 1, hiding cell
		// seams.
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private float lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	private float grad(int hash, float x, float y, float z)
	{
		// The low four bits pick one of the signed pairings of x, y and z as the gradient dot
		// product.
		int num = hash & 15;
		float num2 = (num < 8) ? x : y;
		float num3 = (num < 4) ? y : ((num == 12 || num == 14) ? x : z);
		return (((num & 1) == 0) ? num2 : (-num2)) + (((num & 2) == 0) ? num3 : (-num3));
	}

	public void setOctaves(int octaves)
	{
		this.Octaves = octaves;
		this.recalcFractalAmp = true;
	}

	public int getOctaves()
	{
		return this.Octaves;
	}

	private float[] fractalAmp;

	private bool recalcFractalAmp = true;

	private int Octaves = 9;

	private const float lacunarity = 2.1379201f;

	private const float persistence = 0.836281f;

	private int[] p;
}
