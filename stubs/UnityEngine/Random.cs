// Stand-in for the Unity engine: Random, a seeded (repeatable) random source.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Rng = new System.Random(12345);

		public static void InitState(int seed)
		{
			s_Rng = new System.Random(seed);
		}

		// Uniform in [0, 1], both ends inclusive.
		public static float value
		{
			get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// Max is exclusive; if min > max the result lies in (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive)
			{
				return minInclusive;
			}
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + (long)(s_Rng.NextDouble() * ((long)maxExclusive - minInclusive)));
			}
			return (int)(minInclusive - (long)(s_Rng.NextDouble() * ((long)minInclusive - maxExclusive)));
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					float sq = v.sqrMagnitude;
					if (sq > 1e-4f)
					{
						return v / (float)Math.Sqrt(sq);
					}
				}
			}
		}

		public static Quaternion rotation
		{
			get
			{
				// Uniformly distributed unit quaternion (Shoemake's method).
				double u1 = s_Rng.NextDouble();
				double u2 = s_Rng.NextDouble() * 2.0 * Math.PI;
				double u3 = s_Rng.NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
