#region ** using WPF
#if WPF
using Win = System.Windows;
using Data = System.Windows.Data;
using System.Windows.Media;
#endif
#endregion

namespace C1.Win.C1Themes.Shared
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BackgroundPictureDrawModeEnum
    {
        Center = 0,
        Stretch = 1,
        Tile = 2,
        Fill = 3 // just like WPF's ImageBrush with AlignmentX and AlignmentY = 0.5, Stretch = UniformToFill, and TileMode=None
    }
}
