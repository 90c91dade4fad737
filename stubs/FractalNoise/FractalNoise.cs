/*
 * Stands in for the third-party FractalNoise script that SmoothRandom samples: fractal noise built
 * on 2D gradient (Perlin-style) noise. HybridMultifractal follows Musgrave's hybrid multifractal:
 * octaves of noise at frequencies growing by the lacunarity, each weighted by frequency^-H and by
 * the running result, so smooth areas stay smooth and rough areas gain detail; a fractional octave
 * count adds that part of one more octave.
 */
using System;

public class FractalNoise
{
	readonly float octaves;
	readonly float lacunarity;
	readonly float[] exponents;
	readonly int[] perm = new int[512];

	public FractalNoise(float inH, float inLacunarity, float inOctaves)
	{
		lacunarity = inLacunarity;
		octaves = inOctaves;
		exponents = new float[(int)inOctaves + 1];
		var frequency = 1f;
		for (var i = 0; i < exponents.Length; i++)
		{
			exponents[i] = MathF.Pow(frequency, -inH);
			frequency *= inLacunarity;
		}

		// A fixed shuffle, so the same coordinates always give the same value.
		var order = new int[256];
		for (var i = 0; i < 256; i++)
		{
			order[i] = i;
		}
		var random = new Random(1031);
		for (var i = 255; i > 0; i--)
		{
			var j = random.Next(i + 1);
			(order[i], order[j]) = (order[j], order[i]);
		}
		for (var i = 0; i < 512; i++)
		{
			perm[i] = order[i & 255];
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		var result = (Noise(x, y) + offset) * exponents[0];
		var weight = result;
		x *= lacunarity;
		y *= lacunarity;

		var i = 1;
		for (; weight > 0.001f && i < (int)octaves; i++)
		{
			if (weight > 1f)
			{
				weight = 1f;
			}
			var signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}

		var remainder = octaves - (int)octaves;
		if (remainder != 0f)
		{
			result += remainder * Noise(x, y) * exponents[i];
		}
		return result;
	}

	// Gradient noise in about -1..1: a pseudo-random unit gradient at each lattice point, blended
	// with a quintic fade curve.
	float Noise(float x, float y)
	{
		var x0 = (int)MathF.Floor(x);
		var y0 = (int)MathF.Floor(y);
		float fx = x - x0, fy = y - y0;
		int ix = x0 & 255, iy = y0 & 255;

		var n00 = Gradient(perm[perm[ix] + iy], fx, fy);
		var n10 = Gradient(perm[perm[ix + 1] + iy], fx - 1f, fy);
		var n01 = Gradient(perm[perm[ix] + iy + 1], fx, fy - 1f);
		var n11 = Gradient(perm[perm[ix + 1] + iy + 1], fx - 1f, fy - 1f);

		var u = Fade(fx);
		var v = Fade(fy);
		var nx0 = n00 + u * (n10 - n00);
		var nx1 = n01 + u * (n11 - n01);
		return (nx0 + v * (nx1 - nx0)) * 1.41421356f;
	}

	static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	// One of eight unit directions, dotted with the offset from the lattice point.
	static float Gradient(int hash, float dx, float dy)
	{
		var angle = (hash & 7) * (MathF.PI / 4f);
		return MathF.Cos(angle) * dx + MathF.Sin(angle) * dy;
	}
}
