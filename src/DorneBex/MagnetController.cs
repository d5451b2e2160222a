using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// The bear's honey magnet: for a set time, honey within a set range flies to the bear.
	/// </summary>
	public class MagnetController : MonoBehaviour
	{
		#region Fields
		private static MagnetController g_Instance = null;

		[Tooltip("Seconds a magnet lasts")]
		[SerializeField]
		private float m_Duration = 5f;

		[Tooltip("Distance from the bear within which honey is pulled")]
		[SerializeField]
		private float m_Range = 6f;

		[Tooltip("Speed of the pulled honey")]
		[SerializeField]
		private float m_Speed = 20f;

		private bool m_IsActive;

		private float m_EndTime;
		#endregion

		#region Properties
		/// <summary>The magnet of the loaded level.</summary>
		public static MagnetController Instance { get { return g_Instance; } }

		/// <summary>Whether a magnet is pulling honey.</summary>
		public bool IsActive { get { return m_IsActive; } }
		#endregion

		#region Unity Methods
		private void Awake()
		{
			g_Instance = this;
		}

		private void Update()
		{
			if (!m_IsActive)
			{
				return;
			}

			if (Time.time >= m_EndTime)
			{
				m_IsActive = false;
				PlayerSound.Instance.StopMagnet();
				return;
			}

			Vector3 l_BearPosition = BearController.Instance.transform.position;

			foreach (Honey l_Honey in FindObjectsOfType<Honey>())
			{
				ReturnToPool l_ReturnToPool = l_Honey.GetComponent<ReturnToPool>();
				Transform l_Transform = l_Honey.transform;

				// Honey waiting in the pool is left alone.
				if ((l_ReturnToPool == null || !l_ReturnToPool.IsInPool) && (l_Transform.position - l_BearPosition).sqrMagnitude <= m_Range * m_Range)
				{
					l_Transform.position = Vector3.MoveTowards(l_Transform.position, l_BearPosition, m_Speed * Time.deltaTime);
				}
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Starts the magnet, or restarts its time when one is already active.
		/// </summary>
		public void ActivateMagnet()
		{
			m_EndTime = Time.time + m_Duration;

			if (!m_IsActive)
			{
				m_IsActive = true;
				PlayerSound.Instance.PlayMagnet();
			}
		}
		#endregion
	}
}
