/*
 * Orders objects by MiddleScreenBorder ascending, so those the camera passes first come first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorneBex
{
	public class ReturnToPoolComparer : Comparer<ReturnToPool> 
	{
		public override int Compare (ReturnToPool x, ReturnToPool y)
		{
			return Comparer<float>.Default.Compare(x.MiddleScreenBorder, y.MiddleScreenBorder);
		}
	}
}
