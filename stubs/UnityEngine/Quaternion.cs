// Stand-in for the Unity engine's Quaternion (UnityEngine): rotations with Euler angles in the engine's Z-X-Y order.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation. Euler angles follow the engine's convention: z first, then x, then y (degrees).
	/// </summary>
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		#region Fields

		/// <summary>X component.</summary>
		public float x;
		/// <summary>Y component.</summary>
		public float y;
		/// <summary>Z component.</summary>
		public float z;
		/// <summary>W (scalar) component.</summary>
		public float w;

		#endregion

		#region Constructors

		/// <summary>Creates a quaternion from its components.</summary>
		public Quaternion(float in_X, float in_Y, float in_Z, float in_W)
		{
			x = in_X;
			y = in_Y;
			z = in_Z;
			w = in_W;
		}

		#endregion

		#region Properties

		/// <summary>No rotation.</summary>
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>The rotation as Euler angles in degrees, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			get
			{
				double l_M02 = 2.0 * ((double)x * z + (double)w * y);
				double l_M22 = 1.0 - 2.0 * ((double)x * x + (double)y * y);
				double l_M10 = 2.0 * ((double)x * y + (double)w * z);
				double l_M11 = 1.0 - 2.0 * ((double)x * x + (double)z * z);
				double l_M12 = 2.0 * ((double)y * z - (double)w * x);
				double l_M20 = 2.0 * ((double)x * z - (double)w * y);
				double l_M00 = 1.0 - 2.0 * ((double)y * y + (double)z * z);

				double l_X = Math.Asin(Math.Clamp(-l_M12, -1.0, 1.0));
				double l_Y;
				double l_Z;
				if (Math.Abs(l_M12) < 0.9999999)
				{
					l_Y = Math.Atan2(l_M02, l_M22);
					l_Z = Math.Atan2(l_M10, l_M11);
				}
				else
				{
					l_Y = Math.Atan2(-l_M20, l_M00);
					l_Z = 0.0;
				}
				return new Vector3(NormalizeAngle(l_X), NormalizeAngle(l_Y), NormalizeAngle(l_Z));
			}
		}

		#endregion

		#region Public Methods

		/// <summary>Rotation of z degrees around z, then x around x, then y around y.</summary>
		public static Quaternion Euler(float in_X, float in_Y, float in_Z)
		{
			return AngleAxis(in_Y, Vector3.up) * AngleAxis(in_X, Vector3.right) * AngleAxis(in_Z, Vector3.forward);
		}

		/// <summary>Rotation from Euler angles in degrees.</summary>
		public static Quaternion Euler(Vector3 in_Euler)
		{
			return Euler(in_Euler.x, in_Euler.y, in_Euler.z);
		}

		/// <summary>Rotation of angle degrees around axis.</summary>
		public static Quaternion AngleAxis(float in_Angle, Vector3 in_Axis)
		{
			Vector3 l_Axis = in_Axis.normalized;
			double l_Half = in_Angle * Math.PI / 360.0;
			float l_Sin = (float)Math.Sin(l_Half);
			return new Quaternion(l_Axis.x * l_Sin, l_Axis.y * l_Sin, l_Axis.z * l_Sin, (float)Math.Cos(l_Half));
		}

		/// <summary>The opposite rotation.</summary>
		public static Quaternion Inverse(Quaternion in_Q)
		{
			float l_Norm = in_Q.x * in_Q.x + in_Q.y * in_Q.y + in_Q.z * in_Q.z + in_Q.w * in_Q.w;
			if (l_Norm <= 0f)
				return identity;
			return new Quaternion(-in_Q.x / l_Norm, -in_Q.y / l_Norm, -in_Q.z / l_Norm, in_Q.w / l_Norm);
		}

		/// <summary>Dot product of two rotations.</summary>
		public static float Dot(Quaternion in_A, Quaternion in_B)
		{
			return in_A.x * in_B.x + in_A.y * in_B.y + in_A.z * in_B.z + in_A.w * in_B.w;
		}

		/// <inheritdoc/>
		public bool Equals(Quaternion in_Other)
		{
			return x.Equals(in_Other.x) && y.Equals(in_Other.y) && z.Equals(in_Other.z) && w.Equals(in_Other.w);
		}

		/// <inheritdoc/>
		public override bool Equals(object in_Other)
		{
			return in_Other is Quaternion l_Other && Equals(l_Other);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z, w);
		}

		/// <summary>Formats as "(x, y, z, w)" with one decimal.</summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}

		#endregion

		#region Operators

		/// <summary>Combined rotation: rhs first, then lhs.</summary>
		public static Quaternion operator *(Quaternion in_A, Quaternion in_B)
		{
			return new Quaternion(
				in_A.w * in_B.x + in_A.x * in_B.w + in_A.y * in_B.z - in_A.z * in_B.y,
				in_A.w * in_B.y + in_A.y * in_B.w + in_A.z * in_B.x - in_A.x * in_B.z,
				in_A.w * in_B.z + in_A.z * in_B.w + in_A.x * in_B.y - in_A.y * in_B.x,
				in_A.w * in_B.w - in_A.x * in_B.x - in_A.y * in_B.y - in_A.z * in_B.z);
		}

		/// <summary>Rotates a vector.</summary>
		public static Vector3 operator *(Quaternion in_Q, Vector3 in_V)
		{
			Vector3 l_U = new Vector3(in_Q.x, in_Q.y, in_Q.z);
			Vector3 l_T = 2f * Vector3.Cross(l_U, in_V);
			return in_V + in_Q.w * l_T + Vector3.Cross(l_U, l_T);
		}

		/// <summary>True when both describe (nearly) the same rotation.</summary>
		public static bool operator ==(Quaternion in_A, Quaternion in_B) { return Dot(in_A, in_B) > 0.999999f; }
		/// <summary>Negated equality.</summary>
		public static bool operator !=(Quaternion in_A, Quaternion in_B) { return !(in_A == in_B); }

		#endregion

		#region Private Methods

		private static float NormalizeAngle(double in_Radians)
		{
			// Adding 0 turns -0 into 0.
			double l_Degrees = in_Radians * 180.0 / Math.PI + 0.0;
			l_Degrees %= 360.0;
			if (l_Degrees < 0.0)
				l_Degrees += 360.0;
			float l_Result = (float)l_Degrees;
			return l_Result >= 360f ? 0f : l_Result;
		}

		#endregion
	}
}
