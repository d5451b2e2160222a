using System;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Loads an asset of the given type from an asset bundle by its path.
	/// </summary>
	public interface IResourceManager_Bundles
	{
		UnityEngine.Object LoadFromBundle(string path, Type assetType);
	}
}
