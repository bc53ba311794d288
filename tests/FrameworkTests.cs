/*
 * Drives the element framework through a real form. Each test builds an element tree and hands it
 * to Show, which docks a TestView in a 200×150 form, lays the tree out and runs the test body
 * while the form exists. TestView turns points into the mouse events a user would cause, always
 * moving first so hover state is set before a press, release or wheel. The tests check layout
 * bounds, hover and press state, hosted WinForms controls, Tab focus order, scrolling and painted
 * pixels. OwnerPanel shows a panel recolouring a named style per element state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.View.FilterElements.CheckListFilter;
using C1.Win.Input;
using Xunit;

namespace C1.Win.Tests
{
    public class FrameworkTests
    {
        /// <summary>A view that takes mouse input from the test as the user would give it.</summary>
        private class TestView : XView
        {
            /// <summary>
            /// Left-button data with a click count of 1; delta is set only for wheel events.
            /// </summary>
            private static MouseEventArgs At(Point p, int delta = 0) => new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, delta);
            /// <summary>
            /// A move carries no button and no click, so it only updates hover.
            /// </summary>
            public void MoveTo(Point p) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            /// <summary>
            /// Moving first makes the element under the point hot before the press reaches it.
            /// </summary>
            public void Press(Point p) { MoveTo(p); OnMouseDown(At(p)); }
            public void Release(Point p) { MoveTo(p); OnMouseUp(At(p)); }
            public void ClickAt(Point p) { Press(p); Release(p); }
            public void Wheel(Point p, int delta) { MoveTo(p); OnMouseWheel(At(p, delta)); }
            /// <summary>
            /// Centre in view coordinates, taken from GetBounds because an element's own Bounds are
            /// relative to its parent (compare e.Bounds and view.GetBounds(e) in the layout test).
            /// Integer division rounds down for odd sizes.
            /// </summary>
            public Point CenterOf(Element e) { Rectangle r = GetBounds(e); return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }
        }

        /// <summary>A panel that owns a style and colours it by the state of the element drawn with it.</summary>
        private class OwnerPanel : RowPanel
        {
            /// <summary>
            /// Only the style named "Owned" is handled here and all others go to the base.
            /// BackColor is set on each call from the element being drawn: green while it is hot,
            /// yellow otherwise.
            /// </summary>
            protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
            {
                if (ds.Name != "Owned")
                    return base.UpdateStyle(ds, targetElement);
                ds.BackColor = targetElement.IsHot ? Color.Green : Color.Yellow;
                return true;
            }
        }

        /// <summary>
        /// The form is disposed when the test body returns, so the view and any hosted controls
        /// live only for that body. Layout runs after Show so bounds are computed against the
        /// docked view's final size.
        /// </summary>
        private static void Show(Element root, Action<TestView> test)
        {
            using (var form = new Form { ClientSize = new Size(200, 150) })
            {
                var view = new TestView { Dock = DockStyle.Fill, AutoSizeElement = AutoSizeElement.Both };
                form.Controls.Add(view);
                view.Element = root;
                form.Show();
                root.Layout();
                test(view);
            }
        }

        /// <summary>
        /// Traced: root padding 2 leaves 196 pixels of width, so a (20 wide) is centred at 2 + (196
        /// − 20) / 2 = 90. b starts at 2 + 10 + 4 = 16 because the invisible element takes neither
        /// space nor spacing.
        /// </summary>
        [Fact]
        public void ColumnAndRowPanelsPlaceChildrenWithSpacingAlignmentAndStretch()
        {
            var root = new ColumnPanel { Style = new Style { ChildSpacing = new Size(0, 4), HorizontalAlignment = Alignment.Center, Padding = 2 } };
            var a = new Element { Size = new Size(20, 10) };
            var b = new Element { Size = new Size(40, 10) };
            // Stretch makes c and d as tall as the tallest child e (20), so d, given only a width,
            // still ends up 20 high.
            var row = new RowPanel { Style = new Style { ChildSpacing = new Size(3, 0), VerticalAlignment = Alignment.Stretch } };
            var c = new Element { Size = new Size(10, 5) };
            var d = new Element { Width = 10 };
            var e = new Element { Size = new Size(10, 20) };
            var hidden = new Element { Size = new Size(50, 50), Visible = false };
            // Width 100 fits two 40-wide children (40 + 5 + 40 = 85) but not a third (130). The
            // third wraps to y = 10 + 5 = 15, so the panel is 25 tall.
            var wrap = new StackWrapPanel(new Style { ChildSpacing = new Size(5, 5) }, true) { Width = 100 };
            for (int i = 0; i < 3; i++)
                wrap.Children.Add(new Element { Size = new Size(40, 10) });
            // The single 10-high child is pushed to the bottom of the 30-high panel: y = 30 − 10 =
            // 20.
            var bottom = new StackWrapPanel(new Style { VerticalAlignment = Alignment.Bottom }) { Size = new Size(30, 30) };
            bottom.Children.Add(new Element { Size = new Size(10, 10) });
            foreach (Element x in new[] { a, hidden, b, row, wrap, bottom })
                root.Children.Add(x);
            foreach (Element x in new[] { c, d, e })
                row.Children.Add(x);

            Show(root, view =>
            {
                Assert.Equal(new Rectangle(90, 2, 20, 10), a.Bounds);
                Assert.Equal(new Rectangle(80, 16, 40, 10), b.Bounds);
                // Row width is 10 + 3 + 10 + 3 + 10 = 36, centred at 2 + (196 − 36) / 2 = 82. Its
                // top is 16 + 10 + 4 = 30.
                Assert.Equal(new Rectangle(82, 30, 36, 20), row.Bounds);
                Assert.Equal(new[] { new Rectangle(0, 0, 10, 20), new Rectangle(13, 0, 10, 20), new Rectangle(26, 0, 10, 20) }, new[] { c.Bounds, d.Bounds, e.Bounds });
                // View bounds add the row's origin to e's local bounds: 82 + 26 = 108 and 0 + 30 =
                // 30.
                Assert.Equal(new Rectangle(108, 30, 10, 20), view.GetBounds(e));
                Assert.Equal(new Rectangle(50, 54, 100, 25), wrap.Bounds);
                Assert.Equal(new[] { new Point(0, 0), new Point(45, 0), new Point(0, 15) }, new[] { wrap.Children[0].Location, wrap.Children[1].Location, wrap.Children[2].Location });
                Assert.Equal(new Point(0, 20), bottom.Children[0].Location);

                // Right-to-left reverses the order with the same spacing, so c moves to 26 and e
                // to 0.
                row.RightToLeft = true;
                root.Layout();
                Assert.Equal(new[] { 26, 13, 0 }, new[] { c.Left, d.Left, e.Left });

                // Once visible, hidden takes the slot after a at 16 and pushes b down by its 50
                // height plus 4 spacing, to 70.
                hidden.Visible = true;
                root.Layout();
                Assert.Equal(16, hidden.Top);
                Assert.Equal(70, b.Top);
            });
        }

        /// <summary>
        /// A click counts only when press and release both land on the button. The root is
        /// hit-testable, so it is hot whenever the pointer is over it, including outside the
        /// button.
        /// </summary>
        [Fact]
        public void ButtonClicksOnReleaseOverItAndCheckButtonToggles()
        {
            var root = new RowPanel { HitTestable = true };
            var button = new ButtonElement { Text = "OK" };
            var check = new CheckButtonElement { Text = "Check" };
            root.Children.Add(button);
            root.Children.Add(check);
            int clicks = 0;
            button.Click += (s, e) => clicks++;

            Show(root, view =>
            {
                Assert.True(button.Width > 0 && check.Left >= button.Width);
                view.MoveTo(view.CenterOf(button));
                Assert.True(button.IsHot && root.IsHot);
                // (190, 5) is inside the root but outside the button, as the asserts show.
                view.MoveTo(new Point(190, 5));
                Assert.True(!button.IsHot && root.IsHot);
                view.ClickAt(view.CenterOf(button));
                Assert.Equal(1, clicks);
                Assert.False(button.IsPressed);

                // Pressing sets IsPressed. Releasing far away at (190, 140) leaves the count at 1,
                // so dragging off the button cancels the click.
                view.Press(view.CenterOf(button));
                Assert.True(button.IsPressed);
                view.Release(new Point(190, 140));
                Assert.Equal(1, clicks);

                // Each click toggles the check, and the second one returns it to Unchecked.
                view.ClickAt(view.CenterOf(check));
                Assert.True(check.Checked);
                view.ClickAt(view.CenterOf(check));
                Assert.Equal(CheckState.Unchecked, check.CheckState);

                // A disabled check ignores the click and stays unchecked.
                check.Enabled = false;
                view.ClickAt(view.CenterOf(check));
                Assert.False(check.Checked);
            });
        }

        /// <summary>
        /// SearchEditor hosts a WinForms control that is parented to the view and tagged with its
        /// element. The control's bounds are the element's view bounds inset by the 3-pixel padding
        /// on each side, hence width and height minus 6.
        /// </summary>
        [Fact]
        public void HostedControlFollowsItsElementAndLeavesWithIt()
        {
            var root = new ColumnPanel();
            var label = new TextElement("Label");
            var editor = new SearchEditor { Text = "abc", Style = new Style { Padding = 3 } };
            root.Children.Add(label);
            root.Children.Add(editor);

            Show(root, view =>
            {
                Control box = editor.Control;
                Assert.Same(view, box.Parent);
                Assert.Same(editor, box.Tag);
                Assert.Equal("abc", box.Text);
                Rectangle r = view.GetBounds(editor);
                Assert.Equal(new Rectangle(r.X + 3, r.Y + 3, r.Width - 6, r.Height - 6), box.Bounds);

                int top = box.Top;
                // A second text line makes the label taller, so after layout the hosted box moves
                // down with its element.
                label.Text = "Two\nlines";
                root.Layout();
                Assert.True(box.Top > top);

                // The element's visibility reaches the control at once, with no layout call.
                editor.Visible = false;
                Assert.False(box.Visible);
                editor.Visible = true;
                Assert.True(box.Visible);

                // Removing the element detaches the control from the view, and adding it back
                // attaches it again.
                root.Children.Remove(editor);
                Assert.Null(box.Parent);
                root.Children.Add(editor);
                Assert.Same(view, box.Parent);
            });
        }

        /// <summary>
        /// IsInputKey tells whether the view keeps Tab, which it does only while a later focusable
        /// element exists. The check button between the editors is skipped, so Tab from first lands
        /// on second.
        /// </summary>
        [Fact]
        public void TabMovesTheFocusAmongFocusableElements()
        {
            var root = new ColumnPanel();
            var first = new SearchEditor();
            var second = new SearchEditor();
            root.Children.Add(first);
            root.Children.Add(new CheckButtonElement { Text = "Not focusable" });
            root.Children.Add(second);

            Show(root, view =>
            {
                view.FocusedElement = first;
                Assert.True(view.IsInputKey(first.Control, Keys.Tab));
                // Shift+Tab from the first editor has no earlier focusable element, so the key is
                // left to the form.
                Assert.False(view.IsInputKey(first.Control, Keys.Tab | Keys.Shift));

                var tab = new KeyEventArgs(Keys.Tab);
                first.OnKeyDown(tab);
                Assert.True(tab.Handled);
                Assert.Same(second, view.FocusedElement);
                // From the last editor Tab has nowhere to go, while Enter is still an input key.
                Assert.False(view.IsInputKey(second.Control, Keys.Tab));
                Assert.True(view.IsInputKey(second.Control, Keys.Enter));

                // Hiding second removes it from the order, which leaves first with no next target.
                second.Visible = false;
                Assert.False(view.IsInputKey(first.Control, Keys.Tab));
            });
        }

        /// <summary>
        /// The list is 10 × 20 = 200 pixels tall but capped at 60. The vertical bar therefore
        /// appears and widens the panel by the system bar width, while the scrollable area keeps
        /// the content width of 80.
        /// </summary>
        [Fact]
        public void ScrollBarPanelScrollsTallerContent()
        {
            var list = new ColumnPanel();
            for (int i = 0; i < 10; i++)
                list.Children.Add(new Element { Size = new Size(80, 20) });
            var panel = new ListScrollBarPanel { MaxHeight = 60, ContentElement = list };
            var root = new ColumnPanel();
            root.Children.Add(panel);

            Show(root, view =>
            {
                ScrollBarElement bar = panel.ScrollBarVertical;
                Assert.True(bar.IsVisible);
                Assert.False(panel.ScrollBarHorizontal.IsVisible);
                Assert.Equal(80 + SystemInformation.VerticalScrollBarWidth, panel.Width);
                Assert.Equal(new Rectangle(0, 0, 80, 60), panel.ScrollablePanel.Bounds);

                // As the asserted tops show, one wheel notch (−120) scrolls 48 pixels and a
                // line-down click scrolls 16 more. Children move with the list.
                view.Wheel(view.CenterOf(panel.ScrollablePanel), -120);
                root.Layout();
                Assert.Equal(-48, list.Top);
                Assert.Equal(-48, view.GetBounds(list.Children[0]).Top);

                view.ClickAt(view.CenterOf(bar.LineDownButton));
                root.Layout();
                Assert.Equal(-64, list.Top);

                // Five more notches would reach 64 + 5 × 48 = 304, but scrolling stops at 200 − 60
                // = 140, the content height minus the visible height.
                for (int i = 0; i < 5; i++)
                    view.Wheel(view.CenterOf(panel.ScrollablePanel), -120);
                root.Layout();
                Assert.Equal(-140, list.Top);
                // After scrolling, the pointer is still reported over the scrollable panel.
                Assert.Equal(panel.ScrollablePanel, view.HoveredElement);
            });
        }

        /// <summary>
        /// Each pixel read renders the whole view afresh, so it reflects the current state. The
        /// root's 5-pixel padding places the button's 1-pixel blue border at (5, 5).
        /// </summary>
        [Fact]
        public void HotAndDisabledElementsPaintWithTheirStateStyle()
        {
            var button = new ButtonElement
            {
                Size = new Size(40, 20),
                Style = new Style { BackColor = Color.White, Border = 1, BorderColor = Color.Blue, Hot = new Style { BackColor = Color.Red }, Disabled = new Style { BackColor = Color.Gray } }
            };
            var root = new OwnerPanel { Style = new Style { Padding = 5 } };
            // The style is built with root and named "Owned", so OwnerPanel.UpdateStyle colours
            // this button yellow, then green once hot.
            var owned = new ButtonElement { Size = new Size(20, 20), Style = new Style(root) { Name = "Owned" } };
            root.Children.Add(button);
            root.Children.Add(owned);

            Show(root, view =>
            {
                Func<Point, Color> pixel = p =>
                {
                    using (var bmp = new Bitmap(view.Width, view.Height))
                    {
                        view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                        return bmp.GetPixel(p.X, p.Y);
                    }
                };
                Point center = view.CenterOf(button);
                Assert.Equal(Color.White.ToArgb(), pixel(center).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), pixel(new Point(5, 5)).ToArgb());

                // Hovering swaps the background to the Hot style's red, while the border, which
                // Hot does not set, stays blue.
                view.MoveTo(center);
                Assert.True(button.IsHot);
                Assert.Equal(Color.Red.ToArgb(), pixel(center).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), pixel(new Point(5, 5)).ToArgb());

                Assert.Equal(Color.Yellow.ToArgb(), pixel(view.CenterOf(owned)).ToArgb());
                view.MoveTo(view.CenterOf(owned));
                Assert.Equal(Color.Green.ToArgb(), pixel(view.CenterOf(owned)).ToArgb());

                // Disabling the root disables the button too, so it paints with its Disabled grey.
                root.Enabled = false;
                Assert.Equal(Color.Gray.ToArgb(), pixel(center).ToArgb());
            });
        }
    }
}
