using System;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Flags used in the TermData.TermsFlags
	/// </summary>
	public enum TranslationFlag
	{
		/// <summary>
		/// Normal and Touch are separate bits, 1 and 2, so both can be set together.
		/// </summary>
		AutoTranslated_Normal = 1,		// Can be overwritten by official localization
		AutoTranslated_Touch  = 2,		// Can't be overwritten by official localization without a confirmation
		AutoTranslated_All    = 255		// This tag == AutoTranslated_Normal | AutoTranslated_Touch
	}
}
