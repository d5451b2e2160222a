// Stand-in for the Unity engine's LayerMask (UnityEngine): a bit set of layers, convertible to and from int.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A set of layers: bit n set means layer n is included.
	/// </summary>
	[Serializable]
	public struct LayerMask
	{
		#region Fields

		private int m_Mask;

		#endregion

		#region Properties

		/// <summary>The bits of the mask.</summary>
		public int value { get { return m_Mask; } }

		#endregion

		#region Operators

		/// <summary>The mask's bits.</summary>
		public static implicit operator int(LayerMask in_Mask) { return in_Mask.m_Mask; }

		/// <summary>A mask with these bits.</summary>
		public static implicit operator LayerMask(int in_Mask)
		{
			LayerMask l_Mask;
			l_Mask.m_Mask = in_Mask;
			return l_Mask;
		}

		#endregion
	}
}
