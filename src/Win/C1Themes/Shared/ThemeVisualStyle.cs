/*
 * Visual style presets, with Custom at 0 as the default and System at 1, followed by named presets
 * up to WindowsXP at 20; the values come from member order, so inserting a member renumbers every
 * later one.
 */
using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ThemeVisualStyle
    {
		Custom,
		System,
		Office2007Blue,
		Office2007Black,
		Office2007Silver,
		Office2010Blue,
		Office2010Black,
		Office2010Silver,
		Windows7,
		WinXPBlue,
		WinXPSilver,
		WinXPOlive,
		Royale,
		Yahoo,
		Aero,
		Office2003Blue,
		Office2003Olive,
		Office2003Silver,
		OfficeXP,
		Classic,
		WindowsXP,
    }
}
