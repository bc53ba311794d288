/*
 * Byte-sized tooltip sides for a radial menu: None is 0, then Left, Top, Right and Bottom take 1
 * to 4.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum RadialMenuTooltipPosition : byte
    {
		None,
		Left,
		Top,
		Right,
		Bottom,
    }
}
