using UnityEngine;


namespace I2.Loc
{
	/// <summary>
	/// Each value is its own bit, so both can be set at once as 0x03.
	/// </summary>
	public enum TranslationFlag : byte { Normal = 0x01, AutoTranslated = 0x02 }  // if Flag&0x3 == 0, then there is not Translation for that language
}
