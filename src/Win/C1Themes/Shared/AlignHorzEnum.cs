using System.Windows.Forms;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Horizontal alignment of text.
    /// </summary>
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum AlignHorzEnum
    {
        /// <summary>
        /// General align text.
        /// </summary>
        General,
        /// <summary>
        /// Left-align text.
        /// </summary>
        Near,
        /// <summary>
        /// Center text.
        /// </summary>
        Center,
        /// <summary>
        /// Right-align text.
        /// </summary>
        Far,
        /// <summary>
        /// Justify align text. 
        /// Lines are spaced so that each line except the last one is right-and-left aligned. 
        /// Unlike Word-Wrap, where the last word that doesn't quite fit on the line gets 
        /// moved to the next line, Justify forces the last line to be right-aligned.
        /// </summary>
        Justify
    }
}
