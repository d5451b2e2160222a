/*
 * Plural categories, plus language state flags whose power-of-two values can be combined.
 */
using UnityEngine;


namespace I2.Loc
{
	#region Enums
	public enum ePluralType { Zero, One, Two, Few, Many, Plural }
	public enum eLanguageDataFlags { DISABLED = 1, KEEP_LOADED = 2, NOT_LOADED=4 }
	#endregion
}
