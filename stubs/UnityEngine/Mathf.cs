// Stand-in for the Unity engine's Mathf (UnityEngine): float math helpers, including 2D Perlin gradient noise.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float math helpers as the engine names them.
	/// </summary>
	public static class Mathf
	{
		#region Fields

		private static readonly int[] g_Permutation = CreatePermutation();

		#endregion

		#region Public Methods

		/// <summary>Absolute value.</summary>
		public static float Abs(float in_F) { return Math.Abs(in_F); }
		/// <summary>Smaller of two values.</summary>
		public static float Min(float in_A, float in_B) { return in_A < in_B ? in_A : in_B; }
		/// <summary>Smaller of two values.</summary>
		public static int Min(int in_A, int in_B) { return in_A < in_B ? in_A : in_B; }
		/// <summary>Larger of two values.</summary>
		public static float Max(float in_A, float in_B) { return in_A > in_B ? in_A : in_B; }
		/// <summary>Larger of two values.</summary>
		public static int Max(int in_A, int in_B) { return in_A > in_B ? in_A : in_B; }
		/// <summary>Power.</summary>
		public static float Pow(float in_F, float in_P) { return (float)Math.Pow(in_F, in_P); }
		/// <summary>1 for positive or zero, -1 for negative.</summary>
		public static float Sign(float in_F) { return in_F >= 0f ? 1f : -1f; }
		/// <summary>Rounds to the nearest int (halves to even).</summary>
		public static int RoundToInt(float in_F) { return (int)Math.Round(in_F); }
		/// <summary>The smallest int not below the value.</summary>
		public static int CeilToInt(float in_F) { return (int)Math.Ceiling(in_F); }

		/// <summary>Clamps value to [min, max].</summary>
		public static float Clamp(float in_Value, float in_Min, float in_Max)
		{
			return in_Value < in_Min ? in_Min : (in_Value > in_Max ? in_Max : in_Value);
		}

		/// <summary>Clamps value to [min, max].</summary>
		public static int Clamp(int in_Value, int in_Min, int in_Max)
		{
			return in_Value < in_Min ? in_Min : (in_Value > in_Max ? in_Max : in_Value);
		}

		/// <summary>Clamps value to [0, 1].</summary>
		public static float Clamp01(float in_Value)
		{
			return Clamp(in_Value, 0f, 1f);
		}

		/// <summary>Linear interpolation, t clamped to [0, 1].</summary>
		public static float Lerp(float in_A, float in_B, float in_T)
		{
			return in_A + (in_B - in_A) * Clamp01(in_T);
		}

		/// <summary>Loops t into [0, length).</summary>
		public static float Repeat(float in_T, float in_Length)
		{
			return Clamp(in_T - (float)Math.Floor(in_T / in_Length) * in_Length, 0f, in_Length);
		}

		/// <summary>Bounces t between 0 and length.</summary>
		public static float PingPong(float in_T, float in_Length)
		{
			in_T = Repeat(in_T, in_Length * 2f);
			return in_Length - Math.Abs(in_T - in_Length);
		}

		/// <summary>
		/// 2D Perlin gradient noise, smooth in x and y, in [0, 1] (0.5 on integer lattice points).
		/// </summary>
		public static float PerlinNoise(float in_X, float in_Y)
		{
			double l_FloorX = Math.Floor(in_X);
			double l_FloorY = Math.Floor(in_Y);
			int l_Xi = (int)((long)l_FloorX & 255);
			int l_Yi = (int)((long)l_FloorY & 255);
			double l_Xf = in_X - l_FloorX;
			double l_Yf = in_Y - l_FloorY;
			double l_U = Fade(l_Xf);
			double l_V = Fade(l_Yf);

			int l_AA = g_Permutation[g_Permutation[l_Xi] + l_Yi];
			int l_AB = g_Permutation[g_Permutation[l_Xi] + l_Yi + 1];
			int l_BA = g_Permutation[g_Permutation[l_Xi + 1] + l_Yi];
			int l_BB = g_Permutation[g_Permutation[l_Xi + 1] + l_Yi + 1];

			double l_X1 = LerpD(Gradient(l_AA, l_Xf, l_Yf), Gradient(l_BA, l_Xf - 1.0, l_Yf), l_U);
			double l_X2 = LerpD(Gradient(l_AB, l_Xf, l_Yf - 1.0), Gradient(l_BB, l_Xf - 1.0, l_Yf - 1.0), l_U);
			double l_Noise = LerpD(l_X1, l_X2, l_V);
			return Clamp01((float)((l_Noise + 1.0) * 0.5));
		}

		#endregion

		#region Private Methods

		private static double Fade(double in_T)
		{
			return in_T * in_T * in_T * (in_T * (in_T * 6.0 - 15.0) + 10.0);
		}

		private static double LerpD(double in_A, double in_B, double in_T)
		{
			return in_A + (in_B - in_A) * in_T;
		}

		private static double Gradient(int in_Hash, double in_X, double in_Y)
		{
			switch (in_Hash & 7)
			{
				case 0: return in_X + in_Y;
				case 1: return -in_X + in_Y;
				case 2: return in_X - in_Y;
				case 3: return -in_X - in_Y;
				case 4: return in_X;
				case 5: return -in_X;
				case 6: return in_Y;
				default: return -in_Y;
			}
		}

		private static int[] CreatePermutation()
		{
			// A fixed shuffle of 0..255 (xorshift with a constant seed), repeated once so lookups
			// of index + 1 never wrap.
			int[] l_Base = new int[256];
			for (int i = 0; i < 256; i++)
				l_Base[i] = i;
			uint l_State = 2463534242u;
			for (int i = 255; i > 0; i--)
			{
				l_State ^= l_State << 13;
				l_State ^= l_State >> 17;
				l_State ^= l_State << 5;
				int j = (int)(l_State % (uint)(i + 1));
				int l_Swap = l_Base[i];
				l_Base[i] = l_Base[j];
				l_Base[j] = l_Swap;
			}
			int[] l_Result = new int[512];
			for (int i = 0; i < 512; i++)
				l_Result[i] = l_Base[i & 255];
			return l_Result;
		}

		#endregion
	}
}
