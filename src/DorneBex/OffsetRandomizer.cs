/*
 * Moves the object along its local y axis by a random amount between minus and plus the serialized
 * range.
 */
using UnityEngine;

namespace DorneBex
{
		public class OffsetRandomizer : AbstractRandomizer
	{
		[SerializeField]
		private float m_OffsetRange = 1f;
		
		public override void Randomize()
		{
			transform.Translate(new Vector3(0f, Random.Range(-1f * m_OffsetRange, m_OffsetRange), 0f));
		}
	}
}
