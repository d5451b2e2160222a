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
		public Vector3 center { get { return m_Center; } }

		/// <summary>Half the size of the box.</summary>
		public Vector3 extents { get { return m_Extents; } }

		/// <summary>Lowest corner (center - extents).</summary>
		public Vector3 min { get { return m_Center - m_Extents; } }

		/// <summary>Highest corner (center + extents).</summary>
		public Vector3 max { get { return m_Center + m_Extents; } }

		#endregion

		#region Public Methods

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

		#endregion
	}
}
