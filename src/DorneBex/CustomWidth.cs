/*
 * Draws a green editor line for the serialized width scaled by localScale.x, centred on the object
 * or starting at it.
 */
using UnityEngine;

namespace DorneBex
{
	public class CustomWidth : MonoBehaviour 
	{
		[SerializeField]
		private bool 						m_IsCentered;

		[SerializeField]
		private float 						m_Width									= 30;

		private void OnDrawGizmos()
		{
			Gizmos.color							= Color.green;

			if (m_IsCentered)
			{
				Gizmos.DrawLine(transform.position - new Vector3(m_Width * transform.localScale.x * 0.5f, 0f, 0f), transform.position + new Vector3(m_Width * transform.localScale.x * 0.5f, 0f, 0f));
			}
			else
			{
				Gizmos.DrawLine(transform.position, transform.position + new Vector3(m_Width * transform.localScale.x, 0f, 0f));
			}
		}

		public float Width										{ get { return m_Width; } }

		/// <summary>
		/// Unscaled: with width 30 and scale 2 the line spans 60, but Radius is 15.
		/// </summary>
		public float Radius										{ get { return m_Width * 0.5f; } }
	}
}
