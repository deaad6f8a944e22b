/*
 * Computes three-dimensional gradient noise from a seeded permutation table and sums octaves of it
 * into fractal noise. The constructor shuffles the values 0 to 255 once. noise hashes the eight
 * lattice corners around a point through that table and blends their gradient dot products with
 * the fade curve. fBm calls noise repeatedly at growing frequency, with amplitudes cached until
 * setOctaves changes the octave count.
 */
using System;

public class TS_PerlinNoise
{
	public TS_PerlinNoise(int seed)
	{
		Random random = new Random(seed);
		this.p = new int[512];
		int[] permutation = new int[256];
		for (int i = 0; i < 256; i++)
		{
			permutation[i] = i;
		}
		for (int j = 0; j < 256; j++)
		{
			int other = random.Next(0, 255);
			other = ((other < 0) ? (-other) : other);
			int swap = permutation[j];
			permutation[j] = permutation[other];
			permutation[other] = swap;
		}
		for (int k = 0; k < 256; k++)
		{
			// Doubling the table lets lookups such as p[a + 1] reach up to index 511 without
			// wrapping.
			this.p[k] = (this.p[k + 256] = permutation[k]);
		}
	}

	public float noise(float x, float y, float z)
	{
		// Masking with 255 wraps cell coordinates, so the pattern repeats every 256 units.
		int cellX = TeraMath.fastFloor(x) & 255;
		int cellY = TeraMath.fastFloor(y) & 255;
		int cellZ = TeraMath.fastFloor(z) & 255;
		x -= TeraMath.fastFloor(x);
		y -= TeraMath.fastFloor(y);
		z -= TeraMath.fastFloor(z);
		float t = this.fade(x);
		float t2 = this.fade(y);
		float t3 = this.fade(z);
		int a = this.p[cellX] + cellY;
		int aa = this.p[a] + cellZ;
		int ab = this.p[a + 1] + cellZ;
		int b = this.p[cellX + 1] + cellY;
		int ba = this.p[b] + cellZ;
		int bb = this.p[b + 1] + cellZ;
		return this.lerp(t3, this.lerp(t2, this.lerp(t, this.grad(this.p[aa], x, y, z), this.grad(this.p[ba], x - 1f, y, z)), this.lerp(t, this.grad(this.p[ab], x, y - 1f, z), this.grad(this.p[bb], x - 1f, y - 1f, z))), this.lerp(t2, this.lerp(t, this.grad(this.p[aa + 1], x, y, z - 1f), this.grad(this.p[ba + 1], x - 1f, y, z - 1f)), this.lerp(t, this.grad(this.p[ab + 1], x, y - 1f, z - 1f), this.grad(this.p[bb + 1], x - 1f, y - 1f, z - 1f))));
	}

	public float fBm(float x, float y, float z)
	{
		float sum = 0f;
		if (this.recalcFractalAmp)
		{
			this.fractalAmp = new float[this.Octaves];
			for (int i = 0; i < this.Octaves; i++)
			{
				// Amplitude falls with each octave: octave 0 gets 1, and octave 1 gets about 0.53.
				this.fractalAmp[i] = (float)Math.Pow(TS_PerlinNoise.lacunarity, -TS_PerlinNoise.persistence * i);
			}
			this.recalcFractalAmp = false;
		}
		// With zero octaves the loop is skipped and the sum stays 0.
		for (int i = 0; i < this.Octaves; i++)
		{
			sum += this.noise(x, y, z) * this.fractalAmp[i];
			x *= TS_PerlinNoise.lacunarity;
			y *= TS_PerlinNoise.lacunarity;
			z *= TS_PerlinNoise.lacunarity;
		}
		return sum;
	}

	private float fade(float t)
	{
		// Evaluates 6t^5 - 15t^4 + 10t^3, which runs from 0 to 1 with a flat slope at both ends.
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private float lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	private float grad(int hash, float x, float y, float z)
	{
		// The low four bits pick which two coordinates are summed and their signs.
		int h = hash & 15;
		float u = (h < 8) ? x : y;
		float v = (h < 4) ? y : ((h == 12 || h == 14) ? x : z);
		return (((h & 1) == 0) ? u : (-u)) + (((h & 2) == 0) ? v : (-v));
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
