/*
 * Picture placement choices relative to text; Near is pinned at 0, so the rest run from 1 for Far
 * through 7 for TextOnly.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ForegroundPicturePosition
    {
		Near = 0,
		Far,
		LeftOfText,
		RightOfText,
		TopOfText,
		BottomOfText,
		PictureOnly,
		TextOnly,
    }
}
