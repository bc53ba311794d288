/*
 * Names each glyph the data filter draws: check boxes and radio buttons for each check state,
 * expand and collapse markers, and spin arrows, as 28 members numbered from 0.
 */
namespace C1.Win.DataFilter
{
    internal enum Glyphs
    {
        /// <summary>
        /// Each check state runs normal, Hot, Pressed, Disabled in that order, so every check box
        /// and radio group spans four consecutive values.
        /// </summary>
        CheckBoxChecked,
        CheckBoxCheckedHot,
        CheckBoxCheckedPressed,
        CheckBoxCheckedDisabled,
        CheckBoxUnchecked,
        CheckBoxUncheckedHot,
        CheckBoxUncheckedPressed,
        CheckBoxUncheckedDisabled,
        CheckBoxIndeterminate,
        CheckBoxIndeterminateHot,
        CheckBoxIndeterminatePressed,
        CheckBoxIndeterminateDisabled,
        RadioChecked,
        RadioCheckedHot,
        RadioCheckedPressed,
        RadioCheckedDisabled,
        RadioUnchecked,
        RadioUncheckedHot,
        RadioUncheckedPressed,
        RadioUncheckedDisabled,
        /// <summary>
        /// Collapsed and Expanded have no Disabled variant, so each spans three values.
        /// </summary>
        Collapsed,
        CollapsedHot,
        CollapsedPressed,
        Expanded,
        ExpandedHot,
        ExpandedPressed,
        SpinArrowDown,
        SpinArrowUp
    }
}
