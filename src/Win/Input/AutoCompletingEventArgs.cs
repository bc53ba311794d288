namespace C1.Win.Input
{
    using System.ComponentModel;

    /// <summary>
    /// Data of the AutoCompleting event: the text typed so far, and the completion a handler
    /// supplies for it.
    /// </summary>
    internal class AutoCompletingEventArgs : CancelEventArgs
    {
        public AutoCompletingEventArgs(string candidate)
        {
            Candidate = candidate;
        }

        /// <summary>
        /// The text typed so far, which a completion starts with.
        /// </summary>
        public string Candidate { get; private set; }

        /// <summary>
        /// The whole completed text, or null when there is none.
        /// </summary>
        public string CompleteText { get; set; }

        /// <summary>
        /// True once a handler has dealt with the event.
        /// </summary>
        public bool Handled { get; set; }
    }

    internal delegate void AutoCompletingEventHandler(object sender, AutoCompletingEventArgs e);
}
