// Stand-in for the Unity engine's Color (UnityEngine): an RGBA float colour with the named colours and Lerp.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An RGBA colour, components in [0, 1].
	/// </summary>
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		#region Fields

		/// <summary>Red.</summary>
		public float r;
		/// <summary>Green.</summary>
		public float g;
		/// <summary>Blue.</summary>
		public float b;
		/// <summary>Alpha.</summary>
		public float a;

		#endregion

		#region Constructors

		/// <summary>Creates a colour from its components.</summary>
		public Color(float in_R, float in_G, float in_B, float in_A)
		{
			r = in_R;
			g = in_G;
			b = in_B;
			a = in_A;
		}

		/// <summary>Creates an opaque colour.</summary>
		public Color(float in_R, float in_G, float in_B) : this(in_R, in_G, in_B, 1f)
		{
		}

		#endregion

		#region Constants

		/// <summary>(1, 1, 1, 1).</summary>
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		/// <summary>(0, 0, 0, 1).</summary>
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		/// <summary>(1, 0, 0, 1).</summary>
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		/// <summary>(0, 1, 0, 1).</summary>
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		/// <summary>(0, 0, 1, 1).</summary>
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		/// <summary>(1, 0.92, 0.016, 1), the engine's yellow.</summary>
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		/// <summary>(0, 1, 1, 1).</summary>
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }

		#endregion

		#region Public Methods

		/// <summary>Linear interpolation, t clamped to [0, 1].</summary>
		public static Color Lerp(Color in_A, Color in_B, float in_T)
		{
			in_T = Mathf.Clamp01(in_T);
			return new Color(in_A.r + (in_B.r - in_A.r) * in_T, in_A.g + (in_B.g - in_A.g) * in_T, in_A.b + (in_B.b - in_A.b) * in_T, in_A.a + (in_B.a - in_A.a) * in_T);
		}

		/// <inheritdoc/>
		public bool Equals(Color in_Other)
		{
			return r.Equals(in_Other.r) && g.Equals(in_Other.g) && b.Equals(in_Other.b) && a.Equals(in_Other.a);
		}

		/// <inheritdoc/>
		public override bool Equals(object in_Other)
		{
			return in_Other is Color l_Other && Equals(l_Other);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return HashCode.Combine(r, g, b, a);
		}

		/// <summary>Formats as "RGBA(r, g, b, a)" with three decimals, as the engine does.</summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}

		#endregion
	}
}
