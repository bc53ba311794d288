/*
 * Scroll panel that grows to fit its content up to MaxHeight pixels and scrolls beyond that. Its
 * scroll bar look comes from the theme.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    internal class ListScrollBarPanel : ScrollBarPanel
    {
        public ListScrollBarPanel() {
            ScrollablePanel.HitTestable = true;
        }

        public int MaxHeight { get; set; } = 200;

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                // The inner panel is laid out first so that ContentElement.Size is current when
                // the height is chosen. The base layout runs again after Height is set so the
                // scroll bars match the new height.
                ScrollablePanel.Layout(g);

                base.Layout(g);

                Size size = ContentElement.Size;
                if (size.Height > MaxHeight)
                    Height = MaxHeight;
                else
                {
                    Height = size.Height;
                    ScrollBarElement hScrollBar = ScrollBarHorizontal;
                    // Example: a 17-pixel system scroll bar at zoom 1.5 adds (int)(25.5 + 0.5) =
                    // 26 pixels.
                    if (hScrollBar.IsVisible)
                        Height += (int)(SystemInformation.HorizontalScrollBarHeight * hScrollBar.ZoomFactor + 0.5f);
                }

                base.Layout(g);
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.ScrollBar.ApplyToScrollBarPanel(this);
            SetDirty(true);
        }
    }
}
