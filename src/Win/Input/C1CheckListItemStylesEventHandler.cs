namespace C1.Win.Input
{
    /// <summary>
    /// Represents the method that handles the <see cref="C1CheckList.ApplyItemStyles"/> event.
    /// </summary>
    public delegate void C1CheckListItemStylesEventHandler(object sender, C1CheckListItemStylesEventArgs e);
}
