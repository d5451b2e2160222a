using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// Pooled warning sign for a hole ahead: it stays at the right screen edge, at the hole's height,
	/// until the hole comes on screen, then goes back to the pool.
	/// </summary>
	public class WarningController : MonoBehaviour
	{
		#region Fields
		[Tooltip("Offset from the right screen edge (x, inwards is negative) and from the hole's height (y)")]
		[SerializeField]
		private Vector2 m_Offset = new Vector2(-1f, 1f);

		private Transform m_Hole;
		#endregion

		#region Unity Methods
		private void LateUpdate()
		{
			if (m_Hole == null)
			{
				return;
			}

			float l_RightEdge = Camera.main.transform.position.x + Utils.GetHalfScreenWidth(transform.position.z);

			if (m_Hole.position.x <= l_RightEdge)
			{
				m_Hole = null;
				ObjectPool.Instance.Despawn(gameObject);
			}
			else
			{
				transform.position = new Vector3(l_RightEdge + m_Offset.x, m_Hole.position.y + m_Offset.y, transform.position.z);
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Warns of the given hole until it is on screen.
		/// </summary>
		public void InitWarning(Transform in_Hole)
		{
			m_Hole = in_Hole;
			LateUpdate();
		}
		#endregion
	}
}
