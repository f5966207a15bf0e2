/*
 * Computes smooth 3-D gradient noise in 0..1. A shuffle from a fixed seed builds the doubled
 * permutation table once. GetNoise hashes the eight corners of the point's unit cube through that
 * table, takes each corner's gradient from Grad, and blends them with Fade-eased Lerps.
 */
namespace Util
{
	/// <summary>
	/// Ken Perlin's improved 3-D gradient noise, scaled to 0..1. The permutation is a fixed
	/// shuffle, so the same point always gives the same value.
	/// </summary>
	public static class Noise
	{
		static int[] p = BuildPermutation();

		static int[] BuildPermutation()
		{
			System.Random rnd = new System.Random(0);
			// Twice 256 long, so chained lookups such as p[B + 1] + Z, which reach up to 511, need
			// no wrap.
			int[] perm = new int[512];
			for (int i = 0; i < 256; i++)
			{
				perm[i] = i;
			}
			for (int i = 255; i > 0; i--)
			{
				int j = rnd.Next(i + 1);
				int t = perm[i];
				perm[i] = perm[j];
				perm[j] = t;
			}
			for (int i = 0; i < 256; i++)
			{
				perm[256 + i] = perm[i];
			}
			return perm;
		}

		public static float GetNoise(double x, double y, double z)
		{
			// Masking with 255 repeats the lattice every 256 units. For example, x = 257.3 uses
			// cube 1 with fraction 0.3.
			int X = (int)System.Math.Floor(x) & 255, Y = (int)System.Math.Floor(y) & 255, Z = (int)System.Math.Floor(z) & 255;
			x -= System.Math.Floor(x);
			y -= System.Math.Floor(y);
			z -= System.Math.Floor(z);
			double u = Fade(x), v = Fade(y), w = Fade(z);
			int A = p[X] + Y, AA = p[A] + Z, AB = p[A + 1] + Z, B = p[X + 1] + Y, BA = p[B] + Z, BB = p[B + 1] + Z;
			double n = Lerp(w, Lerp(v, Lerp(u, Grad(p[AA], x, y, z), Grad(p[BA], x - 1, y, z)),
					Lerp(u, Grad(p[AB], x, y - 1, z), Grad(p[BB], x - 1, y - 1, z))),
				Lerp(v, Lerp(u, Grad(p[AA + 1], x, y, z - 1), Grad(p[BA + 1], x - 1, y, z - 1)),
					Lerp(u, Grad(p[AB + 1], x, y - 1, z - 1), Grad(p[BB + 1], x - 1, y - 1, z - 1))));
			// Maps n from -1..1 to 0..1, and the clamp catches any overshoot.
			return (float)System.Math.Max(0.0, System.Math.Min(1.0, (n + 1.0) * 0.5));
		}

		static double Fade(double t)
		{
			return t * t * t * (t * (t * 6 - 15) + 10);
		}

		static double Lerp(double t, double a, double b)
		{
			return a + t * (b - a);
		}

		static double Grad(int hash, double x, double y, double z)
		{
			int h = hash & 15;
			double u = h < 8 ? x : y, v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}
