/*
 * Bar shapes for Gantt tasks, from None at 0, which is the default, to HalfFrame at 9.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_BarShape
    {
		None,
		ThickBar,
		TopBar,
		MiddleBar,
		BottomBar,
		TopLine,
		MiddleLine,
		BottomLine,
		Frame,
		HalfFrame,
    }
}
