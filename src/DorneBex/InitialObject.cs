using System;
using UnityEngine;

namespace DorneBex
{
	/// <summary>
	/// ObjectPool instantiates Count copies of Prefab at start and files them under the prefab's
	/// name.
	/// </summary>
	[Serializable]
	public class InitialObject
	{
		public GameObject 						Prefab;			// Prefab which should be initiated
		public int 								Count;			// Amount of this prefab to initiate
	}
}
