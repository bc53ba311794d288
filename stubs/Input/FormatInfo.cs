// Stand-in for the display format of C1TextBox (C1.Win.C1Input product): only what the tag
// editor sets, the text shown for null and whether an empty box is null.
namespace C1.Win.C1Input
{
    /// <summary>
    /// How a C1TextBox shows its value outside edit mode.
    /// </summary>
    public class FormatInfo
    {
        private readonly C1TextBox _owner;
        private string _nullText = string.Empty;
        private bool _emptyAsNull;

        internal FormatInfo(C1TextBox owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The text shown outside edit mode when the value is null.
        /// </summary>
        public string NullText
        {
            get { return _nullText; }
            set { _nullText = value ?? string.Empty; _owner.UpdateNullText(); }
        }

        /// <summary>
        /// Whether an empty box holds null (DBNull).
        /// </summary>
        public bool EmptyAsNull
        {
            get { return _emptyAsNull; }
            set { _emptyAsNull = value; _owner.UpdateNullText(); }
        }
    }
}
