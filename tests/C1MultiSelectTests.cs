/*
 * Drives C1MultiSelect inside a real, shown form and checks what a user sees and gets. It covers
 * the drop-down opening and closing, items turning into tags by click, key, typing or binding,
 * auto-complete, the header summary, styles, themes and events. Every test builds a control with
 * Select or by binding, then runs its steps inside Show, which parents the control in a panel on a
 * visible form and closes the list afterwards. The helpers reach inner parts through public
 * members, internal element trees and reflection on private fields. Renaming _checkList,
 * _autoSuggestCheckList or _multiSelectDropDown therefore breaks every test that uses List,
 * SuggestList or Filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Input;
using Xunit;

namespace C1.Win.Tests
{
    public class C1MultiSelectTests
    {
        #region helpers

        /// <summary>
        /// Four items whose order and letters the tests rely on. ClickRow indexes and tag order
        /// assertions use positions 0 to 3. The matching tests depend on which names contain which
        /// letters: only Cherry has an h, and Cherry alone lacks an a.
        /// </summary>
        private static readonly string[] Fruits = { "Apple", "Banana", "Cherry", "Date" };

        /// <summary>
        /// Builds an unbound control with one C1CheckListItem per text, in the given order, so item
        /// i of the list carries texts[i].
        /// </summary>
        private static C1MultiSelect Select(params string[] texts)
        {
            var ms = new C1MultiSelect();
            foreach (string text in texts)
                ms.Items.Add(new C1CheckListItem(text));
            return ms;
        }

        /// <summary>Shows the control in a panel on a form, as forms group their fields.</summary>
        private static void Show(C1MultiSelect ms, Action test)
        {
            using (var form = new Form { ClientSize = new Size(320, 300), StartPosition = FormStartPosition.Manual, Location = new Point(40, 40) })
            {
                // The panel sits at (10, 10) on the form and the control at (10, 10) inside the
                // panel, so the control's origin is 20 pixels in from the form's client area each
                // way.
                var panel = new Panel { Bounds = new Rectangle(10, 10, 300, 60) };
                ms.Bounds = new Rectangle(10, 10, 260, 30);
                panel.Controls.Add(ms);
                form.Controls.Add(panel);
                // Moves the pointer to the screen origin, outside the form placed at (40, 40),
                // before the form appears; steps that need a pointer position set it themselves.
                Cursor.Position = Point.Empty;
                form.Show();
                // Lets the form handle its pending messages so it is created and laid out before
                // the first step runs.
                Application.DoEvents();
                test();
                // Closes the list so it is not left open when the form is disposed.
                ms.DroppedDown = false;
            }
        }

        /// <summary>
        /// The control's first child is the view that hosts its element tree, including the
        /// drop-down button used by the click and pixel helpers.
        /// </summary>
        private static XView View(C1MultiSelect ms) => (XView)ms.Controls[0];

        private static C1TagEditor Editor(C1MultiSelect ms) => ms.MultiSelectElement.multiSelectEditorElement.TagEditor;

        /// <summary>
        /// Single throws unless exactly one text box in the editor's view is visible.
        /// </summary>
        private static TextBox Box(C1MultiSelect ms) => ((XView)Editor(ms).Controls[0]).Controls.OfType<TextBox>().Single(b => b.Visible);

        private static string[] Tags(C1MultiSelect ms) => Editor(ms).Tags.ToArray();

        /// <summary>
        /// Tags reads the editor's collection, while ChipTexts reads the TagElement children
        /// actually on display; the tests compare both because the header summary can hide chips.
        /// </summary>
        private static string[] ChipTexts(C1MultiSelect ms) => Editor(ms).tagEditorElement.Children.OfType<TagElement>().Select(c => c.Text).ToArray();

        /// <summary>
        /// Values of the selected items as strings, in the order SelectedItems gives them.
        /// </summary>
        private static string[] Selected(C1MultiSelect ms) => ms.SelectedItems.Select(i => i.Value.ToString()).ToArray();

        /// <summary>
        /// Reads a private instance field by name; if no such field exists, GetField returns null
        /// and the call throws NullReferenceException.
        /// </summary>
        private static T Field<T>(C1MultiSelect ms, string name) =>
            (T)typeof(C1MultiSelect).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ms);

        private static C1CheckList List(C1MultiSelect ms) => Field<C1CheckList>(ms, "_checkList");

        private static C1CheckList SuggestList(C1MultiSelect ms) => Field<C1CheckList>(ms, "_autoSuggestCheckList");

        /// <summary>
        /// Hands a KeyEventArgs for the key, modifiers included, to Ui.Raise with the name
        /// OnKeyDown on the tag editor's visible text box.
        /// </summary>
        private static void Press(C1MultiSelect ms, Keys key) => Ui.Raise(Box(ms), "OnKeyDown", new KeyEventArgs(key));

        /// <summary>Clicks a row of a drop-down list.</summary>
        private static void ClickRow(C1CheckList list, int index) => Ui.Click(list.TreeView, list.TreeView.Element.Children[index + 1]);

        /// <summary>Hands a message to the drop-down as the message loop does; true when it took it.</summary>
        private static bool Filter(C1MultiSelect ms, int msg, int wParam = 0)
        {
            // The message has no window and a zero lParam, so only the message number and wParam
            // reach the filter.
            var m = Message.Create(IntPtr.Zero, msg, (IntPtr)wParam, IntPtr.Zero);
            // The drop-down is reached through the private _multiSelectDropDown field and must
            // implement IMessageFilter, or the cast throws InvalidCastException.
            return ((IMessageFilter)Field<Control>(ms, "_multiSelectDropDown")).PreFilterMessage(ref m);
        }

        /// <summary>A left button press at a screen point.</summary>
        private static void MouseDownAt(C1MultiSelect ms, Point screen)
        {
            // Set first, because the message sent below carries no coordinates of its own, so the
            // press position exists only as Cursor.Position.
            Cursor.Position = screen;
            Filter(ms, 0x0201);
        }

        private static int Pixel(XView view, Element e, int dx = 3)
        {
            // Lays the tree out first so GetBounds returns current bounds, then samples dx pixels
            // in from the element's left edge at half its height; with dx 3 and bounds (10, 5, 80,
            // 20) the point is (13, 15).
            view.Element.Layout();
            Rectangle r = view.GetBounds(e);
            return Ui.Pixel(view, new Point(r.X + dx, r.Y + r.Height / 2)).ToArgb();
        }

        /// <summary>Background colours of the drop-down button, the tag editor (right of its tags) and the list's first row.</summary>
        private static int[] Backs(C1MultiSelect ms)
        {
            XView editor = (XView)Editor(ms).Controls[0];
            // The button is sampled 3 pixels in and the editor 30 pixels short of its right edge.
            // The list's first item row is sampled 10 pixels short of the list's width; it is
            // child 1, since child 0 is skipped as in ClickRow.
            return new[] { Pixel(View(ms), ms.MultiSelectElement.ButtonElement), Pixel(editor, editor.Element, editor.Width - 30),
                Pixel(List(ms).TreeView, List(ms).TreeView.Element.Children[1], List(ms).Width - 10) };
        }

        #endregion

        [Fact]
        public void TheListOpensByButtonF4OrAltDownTakesSpaceAndClosesByButtonEscapeOrAClickOutside()
        {
            var ms = Select(Fruits);
            Show(ms, () =>
            {
                Element button = ms.MultiSelectElement.ButtonElement;
                Ui.Click(View(ms), button);
                Assert.True(ms.DroppedDown);
                Control dropDown = Field<Control>(ms, "_multiSelectDropDown");
                // The list opens directly below the control: its top equals the bottom of the
                // control's client rectangle in screen coordinates.
                Assert.Equal(ms.RectangleToScreen(ms.ClientRectangle).Bottom, dropDown.Top);

                // A press on the button while the list is open leaves it open, so the click that
                // follows on the button closes it.
                MouseDownAt(ms, View(ms).PointToScreen(Ui.Center(View(ms), button)));
                Assert.True(ms.DroppedDown);
                Ui.Click(View(ms), button);
                Assert.False(ms.DroppedDown);

                Press(ms, Keys.F4);
                Assert.True(ms.DroppedDown);
                Press(ms, Keys.Escape);
                Assert.False(ms.DroppedDown);

                Press(ms, Keys.Alt | Keys.Down);
                Assert.True(ms.DroppedDown);
                // Row 1 is Banana. Clicking it places its tag, and the Space message that follows
                // is taken by the drop-down and removes that tag again.
                ClickRow(List(ms), 1);
                Assert.Equal(new[] { "Banana" }, Tags(ms));
                Assert.True(Filter(ms, 0x0100, (int)Keys.Space));
                Assert.Empty(Tags(ms));
                // Other keys are not taken, so the filter returns false.
                Assert.False(Filter(ms, 0x0100, (int)Keys.A));
                // A press inside the drop-down's bounds keeps it open, while a press on the
                // control's view at (5, 5), outside the drop-down, closes it.
                MouseDownAt(ms, new Point(dropDown.Left + 5, dropDown.Top + 5));
                Assert.True(ms.DroppedDown);
                MouseDownAt(ms, View(ms).PointToScreen(new Point(5, 5)));
                Assert.False(ms.DroppedDown);
            });
        }

        public class Fruit
        {
            public string Name { get; set; }
            public bool Picked { get; set; }
        }

        [Fact]
        public void ABoundListOpensByKeyAndItsCheckedItemsShowAsTagsInOrderThatRemovingUnchecks()
        {
            // Each Fruit starts with Picked false, Picked being the checked member, so no tag
            // exists until rows are clicked.
            var fruits = new BindingList<Fruit>(Fruits.Select(f => new Fruit { Name = f }).ToList());
            var ms = new C1MultiSelect();
            ms.BindingInfo.DisplayMemberPath = "Name";
            ms.BindingInfo.CheckedMemberPath = "Picked";
            ms.BindingInfo.DataSource = fruits;
            Show(ms, () =>
            {
                Press(ms, Keys.F4);
                Assert.True(ms.DroppedDown);
                // Rows are clicked in the order Cherry, Apple, Date. Tags, chips and SelectedItems
                // all follow that click order, not the list order.
                ClickRow(List(ms), 2);
                ClickRow(List(ms), 0);
                ClickRow(List(ms), 3);
                Assert.Equal(new[] { "Cherry", "Apple", "Date" }, Tags(ms));
                Assert.Equal(new[] { "Cherry", "Apple", "Date" }, ChipTexts(ms));
                Assert.Equal(new[] { "Cherry", "Apple", "Date" }, Selected(ms));
                // F4 toggles the list closed as well as open.
                Press(ms, Keys.F4);
                Assert.False(ms.DroppedDown);

                // The second chip is Apple; clicking its remove button drops the tag and also
                // unchecks list item 0.
                TagElement apple = Editor(ms).tagEditorElement.Children.OfType<TagElement>().ElementAt(1);
                Ui.Click((XView)Editor(ms).Controls[0], apple.Children.OfType<TagRemoveButtonElement>().Single());
                Assert.Equal(new[] { "Cherry", "Date" }, Tags(ms));
                Assert.Equal(new[] { "Cherry", "Date" }, Selected(ms));
                Assert.False(List(ms).Items[0].Selected);

                // Backspace with an empty text box removes the last tag, Date.
                Press(ms, Keys.Back);
                Assert.Equal(new[] { "Cherry" }, Tags(ms));
                Assert.Equal(new[] { "Cherry" }, Selected(ms));
                Assert.Equal(new[] { "Cherry" }, ChipTexts(ms));
            });
        }

        [Fact]
        public void TypingAnItemsTextAndTheSeparatorSelectsItButNoOtherTextOrASelectedItemIsPlaced()
        {
            var ms = Select(Fruits);
            Show(ms, () =>
            {
                // The lower-case text still matches Cherry, the tag takes the item's own text, and
                // the typed text is cleared from the box.
                Ui.Type(Box(ms), "cherry,");
                Assert.Equal(new[] { "Cherry" }, Tags(ms));
                Assert.Equal(new[] { "Cherry" }, Selected(ms));
                Assert.Equal("", Box(ms).Text);

                // Text that names no item becomes no tag and stays in the box, separator included.
                Ui.Type(Box(ms), "Kiwi,");
                Assert.Equal("Kiwi,", Box(ms).Text);
                Box(ms).Text = "";
                // Typing an item that is already selected also stays in the box, so no duplicate
                // tag, chip or selection appears.
                Ui.Type(Box(ms), "Cherry,");
                Assert.Equal("Cherry,", Box(ms).Text);
                Assert.Equal(new[] { "Cherry" }, Tags(ms));
                Assert.Equal(new[] { "Cherry" }, Selected(ms));
                Assert.Equal(new[] { "Cherry" }, ChipTexts(ms));
            });
        }

        [Fact]
        public void SingleSelectionKeepsOneTag()
        {
            var ms = Select(Fruits);
            ms.SelectionMode = Input.SelectionMode.Single;
            Show(ms, () =>
            {
                ms.DroppedDown = true;
                // In single mode the second click replaces the first, so only Cherry, row 2,
                // remains.
                ClickRow(List(ms), 0);
                ClickRow(List(ms), 2);
                Assert.Equal(new[] { "Cherry" }, Tags(ms));
                Assert.Equal(new[] { "Cherry" }, Selected(ms));
                ms.DroppedDown = false;

                XView view = (XView)Editor(ms).Controls[0];
                // Centre of the only chip's first child; the pointer is moved there before the
                // double click, which opens that tag for editing in place.
                Point p = Ui.Center(view, Editor(ms).tagEditorElement.Children.OfType<TagElement>().Single().Children[0]);
                Ui.Raise(view, "OnMouseMove", Ui.Mouse(p, MouseButtons.None));
                Ui.Raise(view, "OnDoubleClick", Ui.Mouse(p));
                // Selecting the box text first makes the typed "date" replace Cherry's text, and
                // Enter then swaps the tag for Date.
                Box(ms).SelectAll();
                Ui.Type(Box(ms), "date");
                Press(ms, Keys.Enter);
                Assert.Equal(new[] { "Date" }, Tags(ms));
                Assert.Equal(new[] { "Date" }, Selected(ms));
                Assert.Equal(new[] { "Date" }, ChipTexts(ms));
            });
        }

        [Fact]
        public void SelectAllShowsEveryTagOrTheHeaderSummaryPastMaxHeaderItems()
        {
            var ms = Select(Fruits);
            ms.ShowSelectAll = true;
            Show(ms, () =>
            {
                ms.DroppedDown = true;
                // Clicking the header check box checks every item, and with the default settings
                // all four show as chips.
                Ui.Click(List(ms).TreeView, List(ms).TreeView.HeaderCheckBox);
                Assert.Equal(Fruits, Tags(ms));
                Assert.Equal(Fruits, ChipTexts(ms));
                Assert.False(ms.IsHeaderFormatVisible);

                // With four tags and MaxHeaderItems 3, the chips give way to one header element
                // whose {count} reads 4.
                ms.HeaderFormat = "{count} fruits";
                ms.MaxHeaderItems = 3;
                Assert.True(ms.IsHeaderFormatVisible);
                Assert.Empty(ChipTexts(ms));
                Assert.Equal("4 fruits", Editor(ms).tagEditorElement.Children.OfType<HeaderFormatElement>().Single().Text);

                // A second header click unchecks everything, which also hides the summary.
                Ui.Click(List(ms).TreeView, List(ms).TreeView.HeaderCheckBox);
                Assert.Empty(Tags(ms));
                Assert.Empty(ms.SelectedItems);
                Assert.False(ms.IsHeaderFormatVisible);
            });
        }

        [Fact]
        public void WithTheListOpenTypingFindsAndShowsTheFirstMatchingItem()
        {
            var ms = Select(Fruits);
            Show(ms, () =>
            {
                Press(ms, Keys.F4);
                // With the list open, typing only highlights a row. "an" starts no item but lies
                // inside Banana, so item 1 is marked Selected while nothing is checked or tagged;
                // "ana" keeps it.
                Ui.Type(Box(ms), "an");
                Assert.True(List(ms).Items[1].Selected);
                Assert.Empty(ms.SelectedItems);
                Assert.Empty(Tags(ms));
                Ui.Type(Box(ms), "a");
                Assert.True(List(ms).Items[1].Selected);

                Box(ms).SelectAll();
                // The separator turns the full text into a tag as usual. Typing h afterwards
                // highlights Cherry, the only item containing h, without changing the checked
                // items.
                Ui.Type(Box(ms), "Banana,");
                Assert.Equal(new[] { "Banana" }, Tags(ms));
                Assert.Equal(new[] { "Banana" }, Selected(ms));
                Ui.Type(Box(ms), "h");
                Assert.True(List(ms).Items[2].Selected);
                Assert.Equal(new[] { "Banana" }, Selected(ms));
            });
        }

        [Fact]
        public void AppendCompletesTheTypedTextFromTheFirstUnselectedItem()
        {
            var ms = Select("Apple", "Apricot", "Banana");
            ms.AutoCompleteMode = AutoCompleteMode.Append;
            Show(ms, () =>
            {
                // "ap" is completed from Apple, the first item starting with it. The typed letters
                // keep their case, and the added "ple" is left selected so further typing replaces
                // it.
                Ui.Type(Box(ms), "ap");
                Assert.Equal("apple", Box(ms).Text);
                Assert.Equal("ple", Box(ms).SelectedText);
                Press(ms, Keys.Enter);
                Assert.Equal(new[] { "Apple" }, Tags(ms));

                // Apple is now selected, so the completion skips it and takes Apricot.
                Ui.Type(Box(ms), "ap");
                Assert.Equal("apricot", Box(ms).Text);
                // Typing x replaces the selected completion, giving "apx", which starts no item
                // and so gets no completion.
                Ui.Type(Box(ms), "x");
                Assert.Equal("apx", Box(ms).Text);
            });
        }

        [Fact]
        public void SuggestShowsOnlyMatchingItemsAndPickingOnePlacesItsTag()
        {
            var ms = Select(Fruits);
            ms.AutoCompleteMode = AutoCompleteMode.Suggest;
            ms.AutoSuggestMode = C1.Win.C1Input.AutoSuggestMode.Contains;
            Show(ms, () =>
            {
                C1CheckList suggestions = SuggestList(ms);
                // Texts of the suggestion rows still visible, skipping child 0 as ClickRow does;
                // rows that do not match are hidden, not removed.
                string[] Shown() => suggestions.TreeView.Element.Children.Skip(1).Where(r => r.Visible).Select(r => ((ButtonElement)r).Text).ToArray();

                // With Contains, a matches Apple, Banana and Date but not Cherry; adding n leaves
                // only Banana.
                Ui.Type(Box(ms), "a");
                Assert.True(ms.AutoSuggestDroppedDown);
                Assert.Equal(new[] { "Apple", "Banana", "Date" }, Shown());
                Ui.Type(Box(ms), "n");
                Assert.Equal(new[] { "Banana" }, Shown());

                // Index 1 is Banana's place among all items, hidden rows included; picking it
                // places the tag and closes the suggestions.
                ClickRow(suggestions, 1);
                Assert.Equal(new[] { "Banana" }, Tags(ms));
                Assert.Equal(new[] { "Banana" }, Selected(ms));
                Assert.False(ms.AutoSuggestDroppedDown);

                // With None, a shows only Apple, the one item starting with it, and ax matches
                // nothing, so the suggestions close.
                ms.AutoSuggestMode = C1.Win.C1Input.AutoSuggestMode.None;
                Box(ms).Text = "";
                Ui.Type(Box(ms), "a");
                Assert.Equal(new[] { "Apple" }, Shown());
                Ui.Type(Box(ms), "x");
                Assert.False(ms.AutoSuggestDroppedDown);
            });
        }

        [Fact]
        public void TagsBoundToAListSelectTheirItemsAndFollowTheList()
        {
            var picked = new BindingList<Fruit> { new Fruit { Name = "Cherry" }, new Fruit { Name = "Apple" } };
            var ms = Select(Fruits);
            Show(ms, () =>
            {
                // The tags are bound after the form is shown. The Name values of picked select the
                // matching items in picked's order, not the item order.
                ms.BindingInfo.TagsMemberPath = "Name";
                ms.BindingInfo.TagsDataSource = picked;
                Assert.Equal(new[] { "Cherry", "Apple" }, Tags(ms));
                Assert.Equal(new[] { "Cherry", "Apple" }, ChipTexts(ms));
                Assert.Equal(new[] { "Cherry", "Apple" }, Selected(ms));

                // Adding Date and removing Cherry from the bound list updates chips and selection
                // with no call on the control.
                picked.Add(new Fruit { Name = "Date" });
                picked.RemoveAt(0);
                Assert.Equal(new[] { "Apple", "Date" }, ChipTexts(ms));
                Assert.Equal(new[] { "Apple", "Date" }, Selected(ms));
            });
        }

        [Fact]
        public void StylesColourTheButtonTheTagEditorAndTheListAndRaiseStylesChanged()
        {
            var ms = Select(Fruits);
            int changes = 0;
            ms.StylesChanged += (s, e) => changes++;
            Show(ms, () =>
            {
                ms.DroppedDown = true;
                ms.Styles.DropDownButton.BackColor = Color.Orange;
                // One style change raises StylesChanged once.
                Assert.Equal(1, changes);
                ms.Styles.TagEditor.Common.BackColor = Color.LightYellow;
                ms.Styles.CheckList.Default.BackColor = Color.LightBlue;
                // Backs samples the button, the editor background and the first list row, in that
                // order. The control's BackColor reports the tag editor's common background.
                Assert.Equal(new[] { Color.Orange.ToArgb(), Color.LightYellow.ToArgb(), Color.LightBlue.ToArgb() }, Backs(ms));
                Assert.Equal(Color.LightYellow, ms.BackColor);
            });
        }

        [Fact]
        public void AThemeRecoloursTheControlAndItsListAndNoThemeRestoresThem()
        {
            string file = Path.GetTempFileName();
            // The theme sets the drop-down button, tag editor and check list backgrounds under the
            // C1MultiSelect node.
            File.WriteAllText(file, @"<Theme><C1Input><C1MultiSelect>
                <DropDownButton><Background><BackColor>Red</BackColor></Background></DropDownButton>
                <C1TagEditor><Common><Background><BackColor>Navy</BackColor></Background></Common></C1TagEditor>
                <C1CheckList><Default><Background><BackColor>Green</BackColor></Background></Default></C1CheckList>
                </C1MultiSelect></C1Input></Theme>");
            var ms = Select(Fruits);
            int changes = 0;
            ms.StylesChanged += (s, e) => changes++;
            Show(ms, () =>
            {
                ms.DroppedDown = true;
                // Colours before any theme, kept to compare against after the theme is removed.
                int[] before = Backs(ms);
                ms.ThemeChanged(new C1Theme(file));
                File.Delete(file);
                Assert.True(changes > 0);
                Assert.Equal(new[] { Color.Red.ToArgb(), Color.Navy.ToArgb(), Color.Green.ToArgb() }, Backs(ms));

                // A null theme puts all three colours back to their unthemed values.
                ms.ThemeChanged(null);
                Assert.Equal(before, Backs(ms));
            });
        }

        [Fact]
        public void SelectionChangedClickAndKeyDownReachTheCaller()
        {
            var ms = Select(Fruits);
            var seen = new List<string>();
            // SelectionChanged records the selection as it stands when the event is raised.
            ms.SelectionChanged += (s, e) => seen.Add("SelectionChanged " + string.Join(",", Selected(ms)));
            ms.Click += (s, e) => seen.Add("Click");
            ms.KeyDown += (s, e) => seen.Add("KeyDown " + e.KeyCode);
            Show(ms, () =>
            {
                ms.DroppedDown = true;
                ClickRow(List(ms), 1);
                ms.DroppedDown = false;
                Ui.Type(Box(ms), "date,");
                // The click and key down are handed to inner parts, the editor's view and text
                // box, yet reach the handlers on the control.
                Ui.Raise((XView)Editor(ms).Controls[0], "OnClick", EventArgs.Empty);
                Press(ms, Keys.A);
                // One selection change per added item, then the click and the key, in the order
                // they happened.
                Assert.Equal(new[] { "SelectionChanged Banana", "SelectionChanged Banana,Date", "Click", "KeyDown A" }, seen);
            });
        }
    }
}
