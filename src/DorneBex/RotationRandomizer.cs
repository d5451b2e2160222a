/*
 * Resets the local rotation and turns the object by a random angle between the lower and upper
 * bounds. In simple mode it turns about its own z axis. Otherwise it also moves to the parent's
 * origin and rotates about m_Axis around a pivot given in the parent's orientation, which requires
 * a parent.
 */
using UnityEngine;

namespace DorneBex
{
		public class RotationRandomizer : AbstractRandomizer
	{
		[SerializeField]
		private float m_LowerRotationRange = 0f;
		[SerializeField]
		private bool m_IsSimple = false;
		[SerializeField]
		private float m_UpperRotationRange = 30f;
		[SerializeField]
		private Vector3 m_Pivot = Vector3.zero;
		[SerializeField]
		private Vector3 m_Axis = Vector3.forward;

		private void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position + m_Pivot, 0.3f);
		}

		public override void Randomize()
		{
			if (m_IsSimple)
			{
				transform.localRotation = Quaternion.identity;
				transform.Rotate(0, 0, Random.Range(m_LowerRotationRange, m_UpperRotationRange));
			}
			else
			{
				//Translate to origin and rotate around the pivot
				transform.localRotation = Quaternion.identity;
				transform.localPosition = Vector3.zero;
				transform.RotateAround(transform.position + transform.parent.rotation * m_Pivot, m_Axis, Random.Range(m_LowerRotationRange, m_UpperRotationRange));
			}
		}
	}
}
