// Placeholder for C1MultiSelect (Controls.MultiSelect.cs) until that file joins the build (issue:
// C1MultiSelect), which deletes this file: it lets C1TagEditor's hooks into a parent multi-select
// compile. Nothing creates it, so a tag editor never finds it as its parent and these members are
// never reached.
namespace C1.Win.Input
{
    using System;
    using System.Windows.Forms;

    internal class C1MultiSelect : Control
    {
        private C1MultiSelect() { }

        internal bool CanPlaceTag(string tagText) { throw new NotSupportedException(); }
        internal string GetItemTextByTag(string tagText) { throw new NotSupportedException(); }
        internal bool HasNotSelectedTag(string tagText) { throw new NotSupportedException(); }
        internal void FindTextInDropDown(string text) { throw new NotSupportedException(); }
        internal void HandleAltDown() { throw new NotSupportedException(); }
        internal void HandleAltUp() { throw new NotSupportedException(); }
    }
}
