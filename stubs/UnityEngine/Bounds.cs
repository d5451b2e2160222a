// Stand-in for the Unity engine's Bounds and Rect (UnityEngine): an axis-aligned box and a 2D rectangle.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box given by its center and size.
	/// </summary>
	[Serializable]
	public struct Bounds
	{
		#region Fields

		private Vector3 m_Center;
		private Vector3 m_Extents;

		#endregion

		#region Constructors

		/// <summary>Creates a box from its center and full size.</summary>
		public Bounds(Vector3 in_Center, Vector3 in_Size)
		{
			m_Center = in_Center;
			m_Extents = in_Size * 0.5f;
		}

		#endregion

		#region Properties

		/// <summary>Center of the box.</summary>
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		/// <summary>Full size of the box.</summary>
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }

		/// <summary>Half the size of the box.</summary>
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }

		/// <summary>Lowest corner (center - extents).</summary>
		public Vector3 min { get { return m_Center - m_Extents; } }

		/// <summary>Highest corner (center + extents).</summary>
		public Vector3 max { get { return m_Center + m_Extents; } }

		#endregion

		#region Public Methods

		/// <summary>True when the point lies inside or on the box.</summary>
		public bool Contains(Vector3 in_Point)
		{
			Vector3 l_Min = min;
			Vector3 l_Max = max;
			return in_Point.x >= l_Min.x && in_Point.x <= l_Max.x && in_Point.y >= l_Min.y && in_Point.y <= l_Max.y && in_Point.z >= l_Min.z && in_Point.z <= l_Max.z;
		}

		/// <summary>True when the two boxes overlap or touch.</summary>
		public bool Intersects(Bounds in_Other)
		{
			Vector3 l_Min = min;
			Vector3 l_Max = max;
			Vector3 l_OtherMin = in_Other.min;
			Vector3 l_OtherMax = in_Other.max;
			return l_Min.x <= l_OtherMax.x && l_Max.x >= l_OtherMin.x && l_Min.y <= l_OtherMax.y && l_Max.y >= l_OtherMin.y && l_Min.z <= l_OtherMax.z && l_Max.z >= l_OtherMin.z;
		}

		/// <summary>Grows the box to include the point.</summary>
		public void Encapsulate(Vector3 in_Point)
		{
			SetMinMax(Min(min, in_Point), Max(max, in_Point));
		}

		/// <summary>Grows the box to include the other box.</summary>
		public void Encapsulate(Bounds in_Bounds)
		{
			Encapsulate(in_Bounds.min);
			Encapsulate(in_Bounds.max);
		}

		/// <summary>Sets the box from its corners.</summary>
		public void SetMinMax(Vector3 in_Min, Vector3 in_Max)
		{
			m_Extents = (in_Max - in_Min) * 0.5f;
			m_Center = in_Min + m_Extents;
		}

		/// <summary>Formats as "Center: (..), Extents: (..)".</summary>
		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}

		/// <summary>
		/// World box of a local box (center and half size in the transform's space): the center is
		/// placed by position, rotation and lossy scale; the extents are scaled and, when rotated,
		/// grown to the axis-aligned box around the rotated one.
		/// </summary>
		internal static Bounds FromLocal(Transform in_Transform, Vector3 in_LocalCenter, Vector3 in_LocalExtents)
		{
			Vector3 l_Scale = in_Transform.lossyScale;
			Quaternion l_Rotation = in_Transform.rotation;
			Vector3 l_Center = in_Transform.position + l_Rotation * Vector3.Scale(in_LocalCenter, l_Scale);
			Vector3 l_AxisX = Abs(l_Rotation * new Vector3(Math.Abs(l_Scale.x) * in_LocalExtents.x, 0f, 0f));
			Vector3 l_AxisY = Abs(l_Rotation * new Vector3(0f, Math.Abs(l_Scale.y) * in_LocalExtents.y, 0f));
			Vector3 l_AxisZ = Abs(l_Rotation * new Vector3(0f, 0f, Math.Abs(l_Scale.z) * in_LocalExtents.z));
			return new Bounds(l_Center, (l_AxisX + l_AxisY + l_AxisZ) * 2f);
		}

		#endregion

		#region Private Methods

		private static Vector3 Abs(Vector3 in_V)
		{
			return new Vector3(Math.Abs(in_V.x), Math.Abs(in_V.y), Math.Abs(in_V.z));
		}

		private static Vector3 Min(Vector3 in_A, Vector3 in_B)
		{
			return new Vector3(Math.Min(in_A.x, in_B.x), Math.Min(in_A.y, in_B.y), Math.Min(in_A.z, in_B.z));
		}

		private static Vector3 Max(Vector3 in_A, Vector3 in_B)
		{
			return new Vector3(Math.Max(in_A.x, in_B.x), Math.Max(in_A.y, in_B.y), Math.Max(in_A.z, in_B.z));
		}

		#endregion
	}

	/// <summary>
	/// A 2D rectangle given by its lower-left corner and size.
	/// </summary>
	[Serializable]
	public struct Rect
	{
		#region Fields

		/// <summary>X of the lower-left corner.</summary>
		public float x;
		/// <summary>Y of the lower-left corner.</summary>
		public float y;
		/// <summary>Width.</summary>
		public float width;
		/// <summary>Height.</summary>
		public float height;

		#endregion

		#region Constructors

		/// <summary>Creates a rectangle from its corner and size.</summary>
		public Rect(float in_X, float in_Y, float in_Width, float in_Height)
		{
			x = in_X;
			y = in_Y;
			width = in_Width;
			height = in_Height;
		}

		#endregion

		#region Properties

		/// <summary>(width, height).</summary>
		public Vector2 size { get { return new Vector2(width, height); } }

		/// <summary>Center point.</summary>
		public Vector2 center { get { return new Vector2(x + width * 0.5f, y + height * 0.5f); } }

		/// <summary>Lower-left corner.</summary>
		public Vector2 min { get { return new Vector2(x, y); } }

		/// <summary>Upper-right corner.</summary>
		public Vector2 max { get { return new Vector2(x + width, y + height); } }

		#endregion

		#region Public Methods

		/// <summary>True when the point lies inside (lower and left edges included).</summary>
		public bool Contains(Vector2 in_Point)
		{
			return in_Point.x >= x && in_Point.x < x + width && in_Point.y >= y && in_Point.y < y + height;
		}

		#endregion
	}
}
