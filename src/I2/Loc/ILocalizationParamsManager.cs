using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Supplies the value of a named parameter used in localized text.
	/// </summary>
	public interface ILocalizationParamsManager
	{
		string GetParameterValue (string Param);
	}
}
