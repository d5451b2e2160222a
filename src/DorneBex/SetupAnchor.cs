using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Places its object at a set viewport point of the UI camera it sits under.
	/// </summary>
	public class SetupAnchor : MonoBehaviour
	{
		#region Fields
		[Tooltip("Viewport point (0..1 each) to place the object at")]
		[SerializeField]
		private Vector2 m_ViewportPoint = new Vector2(1f, 1f);
		#endregion

		#region Public Methods
		/// <summary>
		/// Moves the object to its viewport point of the camera above it, keeping its depth.
		/// </summary>
		public void UpdateAnchor()
		{
			Camera l_Camera = GetComponentInParent<Camera>();
			Vector3 l_Position = l_Camera.ViewportToWorldPoint(new Vector3(m_ViewportPoint.x, m_ViewportPoint.y, 0f));

			transform.position = new Vector3(l_Position.x, l_Position.y, transform.position.z);
		}
		#endregion
	}
}
