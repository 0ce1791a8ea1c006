/*
 * Ways a spreadsheet update applies to terms: none, replace, merge or add new.
 */
using UnityEngine;

namespace I2.Loc
{	
	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
}
