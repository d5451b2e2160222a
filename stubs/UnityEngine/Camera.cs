// Stand-in for the Unity engine's Camera (UnityEngine): projection maths between world, viewport and screen points; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A camera looking along its transform's forward axis, perspective or orthographic, with the
	/// screen's aspect. Viewport points run 0..1 from the lower left; their z is the distance in
	/// front of the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		#region Fields

		[SerializeField] private bool m_Orthographic;
		[SerializeField] private float m_OrthographicSize = 5f;
		[SerializeField] private float m_FieldOfView = 60f;

		#endregion

		#region Properties

		/// <summary>The first enabled camera on an active GameObject tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera l_Camera in Object.FindObjectsOfType<Camera>())
				{
					if (l_Camera.enabled && l_Camera.gameObject.activeInHierarchy && l_Camera.gameObject.tag == "MainCamera")
						return l_Camera;
				}
				return null;
			}
		}

		/// <summary>Whether the projection is orthographic.</summary>
		public bool orthographic { set { m_Orthographic = value; } }

		/// <summary>Half the view height in world units (orthographic).</summary>
		public float orthographicSize { set { m_OrthographicSize = value; } }

		/// <summary>Width / height of the screen.</summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		#endregion

		#region Public Methods

		/// <summary>World point to viewport point (z = distance in front of the camera).</summary>
		public Vector3 WorldToViewportPoint(Vector3 in_Position)
		{
			Vector3 l_Local = Quaternion.Inverse(transform.rotation) * (in_Position - transform.position);
			float l_HalfHeight = HalfHeightAt(l_Local.z);
			float l_HalfWidth = l_HalfHeight * aspect;
			return new Vector3(l_Local.x / (2f * l_HalfWidth) + 0.5f, l_Local.y / (2f * l_HalfHeight) + 0.5f, l_Local.z);
		}

		/// <summary>Viewport point (z = distance in front of the camera) to world point.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 in_Position)
		{
			float l_HalfHeight = HalfHeightAt(in_Position.z);
			float l_HalfWidth = l_HalfHeight * aspect;
			Vector3 l_Local = new Vector3((in_Position.x - 0.5f) * 2f * l_HalfWidth, (in_Position.y - 0.5f) * 2f * l_HalfHeight, in_Position.z);
			return transform.position + transform.rotation * l_Local;
		}

		/// <summary>World point to screen pixels (z = distance in front of the camera).</summary>
		public Vector3 WorldToScreenPoint(Vector3 in_Position)
		{
			Vector3 l_Viewport = WorldToViewportPoint(in_Position);
			return new Vector3(l_Viewport.x * Screen.width, l_Viewport.y * Screen.height, l_Viewport.z);
		}

		#endregion

		#region Private Methods

		private float HalfHeightAt(float in_Distance)
		{
			if (m_Orthographic)
				return m_OrthographicSize;
			return in_Distance * (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);
		}

		#endregion
	}
}
