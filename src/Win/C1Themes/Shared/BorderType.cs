/*
 * Eight border styles as an internal enum; None is zero, so a default BorderType value means no
 * border.
 */
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1Themes.Shared
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum BorderType
    {
        None,
        Flat,
        Raised,
        Inset,
        Groove,
        Fillet,
        RaisedBevel,
        InsetBevel
    }
}
