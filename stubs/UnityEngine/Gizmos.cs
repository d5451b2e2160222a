// Stand-in for the Unity engine's Gizmos (UnityEngine): editor-only scene drawing; every call does nothing.
namespace UnityEngine
{
	/// <summary>
	/// Editor scene-view drawing. There is no editor, so the calls do nothing.
	/// </summary>
	public static class Gizmos
	{
		#region Properties

		/// <summary>Colour of the following drawings (kept, unused).</summary>
		public static Color color { get; set; }

		#endregion

		#region Public Methods

		/// <summary>Does nothing.</summary>
		public static void DrawLine(Vector3 in_From, Vector3 in_To) { }

		/// <summary>Does nothing.</summary>
		public static void DrawRay(Vector3 in_From, Vector3 in_Direction) { }

		/// <summary>Does nothing.</summary>
		public static void DrawSphere(Vector3 in_Center, float in_Radius) { }

		/// <summary>Does nothing.</summary>
		public static void DrawWireSphere(Vector3 in_Center, float in_Radius) { }

		/// <summary>Does nothing.</summary>
		public static void DrawWireCube(Vector3 in_Center, Vector3 in_Size) { }

		#endregion
	}
}
