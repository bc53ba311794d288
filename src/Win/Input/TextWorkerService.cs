namespace C1.Win.Input
{
    using System;

    /// <summary>
    /// Splits the text of a tag editor in Text mode around the caret: the tag under the caret,
    /// the text on its left up to and including the separator before it, and the text on its
    /// right from the separator after it.
    /// </summary>
    internal static class TextWorkerService
    {
        /// <summary>
        /// The text between the separator before position and the separator after the selection.
        /// </summary>
        public static string GetTagCandidate(string text, string separator, int position, int selectionLength)
        {
            int start = GetTagStart(text, separator, position);
            return text.Substring(start, GetTagEnd(text, separator, position + selectionLength) - start);
        }

        /// <summary>
        /// The text before the tag under the caret, with the separator that ends it.
        /// </summary>
        public static string GetLeftTags(string text, string separator, int position)
        {
            return text.Substring(0, GetTagStart(text, separator, position));
        }

        /// <summary>
        /// The text after the tag under the caret, starting with its separator; empty at the end.
        /// </summary>
        public static string GetRightTags(string text, string separator, int position, int selectionLength)
        {
            return text.Substring(GetTagEnd(text, separator, position + selectionLength));
        }

        private static int GetTagStart(string text, string separator, int position)
        {
            if (string.IsNullOrEmpty(separator) || position == 0)
                return 0;
            int index = text.LastIndexOf(separator, Math.Min(position, text.Length) - 1, StringComparison.Ordinal);
            return index < 0 ? 0 : index + separator.Length;
        }

        private static int GetTagEnd(string text, string separator, int position)
        {
            if (string.IsNullOrEmpty(separator) || position >= text.Length)
                return text.Length;
            int index = text.IndexOf(separator, position, StringComparison.Ordinal);
            return index < 0 ? text.Length : index;
        }
    }
}
