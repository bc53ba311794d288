using System.Reflection;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Where an image is placed inside its rectangle; names are kept so theme data can refer to them.
    /// </summary>
    [ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum ImageAlignment
    {
		LeftTop,
		CenterTop,
		RightTop,
		LeftCenter,
		CenterCenter,
		RightCenter,
		LeftBottom,
		CenterBottom,
		RightBottom,
    }
}
