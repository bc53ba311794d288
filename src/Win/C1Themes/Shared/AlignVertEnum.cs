using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1Themes.Shared
{
	/// <summary>
	/// Vertical alignment of text.
	/// </summary>
	[System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum AlignVertEnum
	{
		/// <summary>
		/// Top-align text.
		/// </summary>
        Top = 0,
		/// <summary>
		/// Center text.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Bottom align text.
		/// </summary>
		Bottom = 2,
	}
}
