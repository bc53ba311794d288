/*
 * Gradient directions: None at 0 is the default, then Horizontal is 1 and so on through Radial at
 * 5.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum GradientMode
    {
		None,
		Horizontal,
		Vertical,
		DiagonalDown,
		DiagonalUp,
		Radial,
    }
}
