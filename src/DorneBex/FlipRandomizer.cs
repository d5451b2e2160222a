/*
 * With even odds, mirrors the object; in horizontal mode it first moves one width along local x
 * and then turns 180 degrees about y, otherwise it turns 180 degrees about z.
 */
using UnityEngine;

namespace DorneBex
{
		public class FlipRandomizer : AbstractRandomizer
	{
		[SerializeField]
		private bool m_IsHorizontal = true;
		
		public override void Randomize()
		{
			if (Random.Range(0, 2) > 0)
			{
				if (m_IsHorizontal)
				{
					transform.Translate(new Vector3(Utils.GetWidth(transform), 0f, 0f));
					transform.Rotate(0f, 180f, 0f);
				}
				else
				{
					transform.Rotate(0f, 0f, 180f);
				}
			}
		}
	}
}
