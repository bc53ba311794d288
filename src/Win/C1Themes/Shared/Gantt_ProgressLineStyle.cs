/*
 * Progress line styles, with None at 0 as the default and the dash patterns following up to
 * DashDotDot at 5.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_ProgressLineStyle
    {
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
    }
}
