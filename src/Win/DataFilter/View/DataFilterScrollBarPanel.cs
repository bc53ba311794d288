using System.Drawing;
using C1.Framework;

namespace C1.Win.DataFilter.View
{
    /// <summary>
    /// Shows the data filter view as wide as the viewport and at least as tall, so its background
    /// and border fill the control; the view scrolls up and down when its filters are taller.
    /// </summary>
    internal class DataFilterScrollBarPanel : ScrollBarPanel
    {
        public DataFilterScrollBarPanel()
        {
            // Hit-testable, so the wheel scrolls wherever the mouse is over the filters.
            ScrollablePanel.HitTestable = true;
        }

        protected override void LayoutChildren(Graphics g)
        {
            Element view = ContentElement;
            // Measured again each time, so a view stretched to the viewport gets its own height back.
            view.SetDirty(true);
            base.LayoutChildren(g);
            if (view.Width != ScrollablePanel.Width)
            {
                // Elements keep the width they were stretched to, so a new width lays out all of them.
                view.Width = ScrollablePanel.Width;
                view.ForEach(e => e.SetDirty(true));
                base.LayoutChildren(g);
            }
            if (view.Height < ScrollablePanel.Height)
                view.SetBounds(g, new Rectangle(view.Location, ScrollablePanel.Size));
        }
    }
}
