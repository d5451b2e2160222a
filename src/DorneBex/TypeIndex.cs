using System;

namespace DorneBex
{
	/// <summary>
	/// Serializable index into ThemesManager.TypeNames, naming a kind of piece (a platform end, a
	/// decoration, ...) whose prefabs come from the current theme.
	/// </summary>
	[Serializable]
	public struct TypeIndex
	{
		/// <summary>Index into ThemesManager.TypeNames.</summary>
		public int Value;

		/// <summary>Creates an index to the given piece type.</summary>
		public TypeIndex(int in_Value)
		{
			Value = in_Value;
		}
	}
}
