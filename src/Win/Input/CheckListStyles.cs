using System.ComponentModel;
using System.Drawing;
using C1.Win.Input.Localization;
using C1.Win.TreeView;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents the styles of a <see cref="C1CheckList"/>: the look of its items in each state and of its header.
    /// </summary>
    public class CheckListStyles
    {
        private readonly TreeViewStyles _styles;

        internal CheckListStyles(TreeViewStyles styles)
        {
            _styles = styles;
        }

        /// <summary>
        /// Gets or sets the font of the items.
        /// </summary>
        [C1Description("CheckListStyles.Font", "Gets or sets the font of the items.")]
        public Font Font
        {
            get { return _styles.Font; }
            set { _styles.Font = value; }
        }

        /// <summary>
        /// Gets the style of an item in no other state.
        /// </summary>
        [C1Description("CheckListStyles.Default", "Gets the style of an item in no other state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NodeCellStyle Default
        {
            get { return _styles.Default; }
        }

        /// <summary>
        /// Gets the style of an item under the mouse.
        /// </summary>
        [C1Description("CheckListStyles.Hot", "Gets the style of an item under the mouse.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NodeCellStyle Hot
        {
            get { return _styles.Hot; }
        }

        /// <summary>
        /// Gets the style of a selected item.
        /// </summary>
        [C1Description("CheckListStyles.Selected", "Gets the style of a selected item.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NodeCellStyle Selected
        {
            get { return _styles.Selected; }
        }

        /// <summary>
        /// Gets the style of a selected item under the mouse.
        /// </summary>
        [C1Description("CheckListStyles.HotSelected", "Gets the style of a selected item under the mouse.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NodeCellStyle HotSelected
        {
            get { return _styles.HotSelected; }
        }

        /// <summary>
        /// Gets the style of a disabled item.
        /// </summary>
        [C1Description("CheckListStyles.Disabled", "Gets the style of a disabled item.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NodeCellStyle Disabled
        {
            get { return _styles.Disabled; }
        }

        /// <summary>
        /// Gets the style of the header with the select-all check box.
        /// </summary>
        [C1Description("CheckListStyles.Header", "Gets the style of the header with the select-all check box.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HeaderStyle Header
        {
            get { return _styles.ColumnHeader; }
        }
    }
}
