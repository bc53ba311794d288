using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
	/// <summary>
	/// Defines the strings for Form localization by the C1Localizer class.
	/// </summary>
	/// <remarks>
	/// The <see cref="InitTables(Hashtable, Hashtable, Hashtable, Hashtable, string)">InitTables</see> method
	/// receives the hashtables used by <see cref="C1Localizer"/>: the Description table, for localizing descriptions
	/// using <see cref="C1DescriptionAttribute"/>, the Category table, for localizing categories using
	/// <see cref="C1CategoryAttribute"/>, the GetString table, for localizing strings in code, and the
	/// Forms table, which holds one hashtable of control texts per form name.
	/// </remarks>
	internal class StringTables
	{
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
		{
			// This overload passes CurrentCulture's name, whereas C1Localizer passes
			// CurrentUICulture's name.
			InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
		}

		/// <summary>
		/// No entries are added here, so every lookup misses and callers keep their original texts,
		/// categories and descriptions.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
		}
	}
}
