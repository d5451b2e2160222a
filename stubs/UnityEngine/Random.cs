// Stand-in for the Unity engine's Random (UnityEngine): a seeded System.Random, so runs repeat (seed 0 unless the host sets one).
namespace UnityEngine
{
	/// <summary>
	/// Random numbers from one seedable generator.
	/// </summary>
	public static class Random
	{
		#region Fields
		private static System.Random g_Random = new System.Random(0);
		#endregion

		#region Properties
		/// <summary>A number in [0, 1] (both inclusive).</summary>
		public static float value
		{
			get { return (float)(g_Random.Next(0, 16777217) / 16777216.0); }
		}
		#endregion

		#region Public Methods
		/// <summary>An int in [min, max) (min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			return max > min ? g_Random.Next(min, max) : min;
		}

		/// <summary>A float in [min, max] (both inclusive).</summary>
		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}
		#endregion

		#region Internal Methods
		/// <summary>Host.SetRandomSeed.</summary>
		internal static void SetSeed(int in_Seed)
		{
			g_Random = new System.Random(in_Seed);
		}
		#endregion
	}
}
