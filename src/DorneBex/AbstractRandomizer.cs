/*
 * Base type for components that apply one random change to their own object when Randomize is
 * called.
 */
using UnityEngine;

namespace DorneBex
{
	public abstract class AbstractRandomizer : MonoBehaviour
	{
		public abstract void Randomize();
	}
}
