/*
 * Moves the object along its local z axis by a random amount between minus and plus the serialized
 * range.
 */
using UnityEngine;

namespace DorneBex
{
		public class DepthRandomizer : AbstractRandomizer
	{
		[SerializeField]
		private float m_OffsetRange = 1f;
		
		public override void Randomize()
		{
			transform.Translate(new Vector3(0f, 0f, Random.Range(-1f * m_OffsetRange, m_OffsetRange)));
		}
	}
}
