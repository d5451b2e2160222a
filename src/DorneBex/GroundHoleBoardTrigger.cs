/*
 * Passes trigger contacts on this child collider on to the GroundHole found among its parents.
 */
using UnityEngine;

namespace DorneBex
{
	public class GroundHoleBoardTrigger : MonoBehaviour
	{
		private GroundHole m_GroundHole;

		private void Awake()
		{
			m_GroundHole = GetComponentInParent<GroundHole>();
		}

		private void OnTriggerEnter2D(Collider2D in_Other)
		{
			m_GroundHole.OnTriggerEnter2DPuplic(in_Other);
		}
	}
}
