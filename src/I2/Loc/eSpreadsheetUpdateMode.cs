/*
 * Ways to apply spreadsheet data to terms: none, replace, merge, or add only new terms.
 */
using UnityEngine;


namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
}
