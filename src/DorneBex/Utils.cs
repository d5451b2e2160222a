using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Helpers for screen and object extents and layers.
	/// </summary>
	public static class Utils
	{
		#region Public Methods
		/// <summary>
		/// Half the world width the main camera sees at the given depth.
		/// </summary>
		public static float GetHalfScreenWidth(float in_Z)
		{
			Camera l_Camera = Camera.main;
			float l_Distance = in_Z - l_Camera.transform.position.z;

			return l_Camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, l_Distance)).x - l_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, l_Distance)).x;
		}

		/// <summary>
		/// World width of the active renderers on the transform and its children; 0 without any.
		/// </summary>
		public static float GetWidth(Transform in_Transform)
		{
			Renderer[] l_Renderers = in_Transform.GetComponentsInChildren<Renderer>();

			if (l_Renderers.Length == 0)
			{
				return 0f;
			}

			float l_Min = float.MaxValue;
			float l_Max = float.MinValue;

			foreach (Renderer l_Renderer in l_Renderers)
			{
				l_Min = Mathf.Min(l_Min, l_Renderer.bounds.min.x);
				l_Max = Mathf.Max(l_Max, l_Renderer.bounds.max.x);
			}

			return l_Max - l_Min;
		}

		/// <summary>
		/// Width of a pooled object by its kind: a section's size, a platform's width, else the
		/// width of its renderers.
		/// </summary>
		public static float GetWidth(Transform in_Transform, ReturnType in_Type)
		{
			if (in_Type == ReturnType.Section)
			{
				return in_Transform.GetComponent<Section>().Size.x;
			}

			if (in_Type == ReturnType.Plattform)
			{
				return in_Transform.GetComponent<Plattform>().Width;
			}

			return GetWidth(in_Transform);
		}

		/// <summary>
		/// Puts the object and all its children, inactive ones too, on the given layer.
		/// </summary>
		public static void ChangeLayersRecursively(GameObject in_GameObject, int in_Layer)
		{
			in_GameObject.layer = in_Layer;

			Transform l_Transform = in_GameObject.transform;

			for (int i = 0; i < l_Transform.childCount; i++)
			{
				ChangeLayersRecursively(l_Transform.GetChild(i).gameObject, in_Layer);
			}
		}
		#endregion
	}
}
