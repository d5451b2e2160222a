using System;

namespace DorneBex
{
	/// <summary>
	/// Name and unlock price of a theme, listed in the level configuration in ThemeType order.
	/// </summary>
	[Serializable]
	public class ThemeData
	{
		/// <summary>Name shown on the switch-theme buttons.</summary>
		public string Name;

		/// <summary>Gelee royales it costs to unlock the theme.</summary>
		public int Costs;
	}
}
