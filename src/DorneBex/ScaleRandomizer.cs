/*
 * Rescales the object from the scale it had at Awake, or one set through StartScale, by a random
 * factor blended per axis by m_ScaleFactor.
 */
using UnityEngine;

namespace DorneBex
{
		public class ScaleRandomizer : AbstractRandomizer
	{
		private Vector3 m_StartScale;
		[SerializeField]
		private float m_ScaleRange = 0.3f;
		[SerializeField]
		private Vector3 m_ScaleFactor = Vector3.one;
		[SerializeField]
		private bool m_IsOnlyShrinking = true;

		public Vector3 StartScale
		{
			get { return m_StartScale; }
			set { m_StartScale = value; }
		}

		private void Awake()
		{
			m_StartScale = transform.localScale;
		}
		
		public override void Randomize()
		{
			// With the default range of 0.3 in shrink-only mode the factor falls in [0.7, 1]; a
			// factor of 0.8 with an axis weight of 0.5 gives Lerp 0.9, and a weight of 0 keeps
			// that axis at 1.
			float l_RandomScale = Random.Range(1f - m_ScaleRange, 1f + (m_IsOnlyShrinking ? 0 : m_ScaleRange));
			float l_ScaleX = Mathf.Lerp(1f, l_RandomScale, m_ScaleFactor.x);
			float l_ScaleY = Mathf.Lerp(1f, l_RandomScale, m_ScaleFactor.y);
			float l_ScaleZ = Mathf.Lerp(1f, l_RandomScale, m_ScaleFactor.z);
			
			transform.localScale = new Vector3(m_StartScale.x * l_ScaleX, m_StartScale.y * l_ScaleY, m_StartScale.z * l_ScaleZ);
		}
	}
}
