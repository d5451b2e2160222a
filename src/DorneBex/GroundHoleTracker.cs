/*
 * When a collider on a player-mask layer enters, waits m_Delay seconds and then reports a
 * successful hole jump, unless GroundHole has marked the jump as failed in the meantime.
 */
using UnityEngine;

namespace DorneBex
{
	public class GroundHoleTracker : MonoBehaviour
	{
		private bool m_IsFailedJump;

		[SerializeField]
		private float m_Delay = 1f;

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			// Bitmask test that is true only when the entering object's layer bit is set in the
			// player mask.
			if ((GameConfiguration.Instance.PlayerMask.value & 1 << in_Other.gameObject.layer) == 1 << in_Other.gameObject.layer)
			{
				Invoke("Track", m_Delay);
			}
		}

		private void Track()
		{
			if (!IsFailedJump)
			{
				EventTracker.Instance.TrackHoleJump();
			}
		}

		public bool IsFailedJump
		{
			get { return m_IsFailedJump; }
			set { m_IsFailedJump = value; }
		}
	}
}
