/*
 * xUnit tests drive a C1CheckList through its embedded tree view. Most tests build a list from
 * texts or bind it to a BindingList, host it on a shown form through Show, then click rows or the
 * header check box, send keys, or set properties. They check SelectedItems, counts of
 * SelectionChanged, row texts and sampled pixel colours. Rows are children of the tree view's root
 * element after the header row, and the pixel checks rely on the fixed bounds set in Show.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Input;
using Xunit;

namespace C1.Win.Tests
{
    public class C1CheckListTests
    {
        #region helpers

        /// <summary>
        /// Only Name raises PropertyChanged, so a rename reaches the row text; Picked is read when
        /// an item is made and written back when its row is clicked.
        /// </summary>
        public class Fruit : INotifyPropertyChanged
        {
            private string _name;
            public Fruit(string name) { _name = name; }
            public string Name { get { return _name; } set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
            public bool Picked { get; set; }
            public bool Sold { get; set; }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        private static C1CheckList List(params string[] texts)
        {
            var list = new C1CheckList();
            foreach (string text in texts)
                list.Items.Add(new C1CheckListItem(text));
            return list;
        }

        /// <summary>
        /// DoEvents lets the shown form process pending layout and paint messages before the test
        /// reads elements or pixels; disposing the form at the end takes the list with it.
        /// </summary>
        private static void Show(C1CheckList list, Action test)
        {
            using (var form = new Form { ClientSize = new Size(220, 200) })
            {
                // These bounds make the list 180 by 150 pixels, and the colour tests rely on them
                // for fixed points such as (90,140) below the rows and (0,30) on the left border.
                list.Bounds = new Rectangle(10, 10, 180, 150);
                form.Controls.Add(list);
                form.Show();
                Application.DoEvents();
                test();
            }
        }

        private static XView View(C1CheckList list) => list.TreeView;

        /// <summary>
        /// Child 0 of the root element is the header row, which takes the header colour in the
        /// theme test, so item index 0 maps to child 1.
        /// </summary>
        private static Element Row(C1CheckList list, int index) => list.TreeView.Element.Children[index + 1];

        /// <summary>
        /// Each row after the header is cast to ButtonElement; a row of another type would make the
        /// cast throw.
        /// </summary>
        private static string[] Texts(C1CheckList list) => list.TreeView.Element.Children.Skip(1).Select(r => ((ButtonElement)r).Text).ToArray();

        private static CheckButtonElement Header(C1CheckList list) => list.TreeView.HeaderCheckBox;

        /// <summary>The background of an element, right of its content.</summary>
        private static int Back(C1CheckList list, Element e)
        {
            // Layout runs first so the bounds reflect style or item changes made since the last
            // paint; the sample is taken at mid height.
            View(list).Element.Layout();
            Rectangle r = View(list).GetBounds(e);
            return Ui.Pixel(View(list), new Point(r.Right - 4, r.Y + r.Height / 2)).ToArgb();
        }

        #endregion

        [Fact]
        public void UnboundItemsShowAsRowsAndAClickOrSpaceSelectsOne()
        {
            var list = List("Apple", "Banana", "Cherry");
            int changes = 0;
            list.SelectionChanged += (s, e) => changes++;
            Show(list, () =>
            {
                Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, Texts(list));
                Assert.Equal(-1, list.SelectedIndex);

                Ui.Click(View(list), Row(list, 1).Children[0]);
                Assert.Equal(1, changes);
                Assert.Equal(new[] { list.Items[1] }, list.SelectedItems.ToArray());
                Assert.Equal(list.Items[1], list.SelectedItem);
                Assert.Equal(1, list.SelectedIndex);
                Assert.Equal(CheckState.Checked, ((CheckButtonElement)Row(list, 1)).CheckState);

                // A plain click on row 2 adds Cherry without dropping Banana, and a click on
                // Banana's first child unselects it, so three clicks give three changes.
                Ui.Click(View(list), Row(list, 2));
                Assert.Equal(2, list.SelectedIndex);
                Ui.Click(View(list), Row(list, 1).Children[0]);
                Assert.Equal(new[] { list.Items[2] }, list.SelectedItems.ToArray());
                Assert.Equal(3, changes);

                View(list).FocusedElement = Row(list, 0);
                Ui.Raise(View(list), "OnKeyDown", new KeyEventArgs(Keys.Space));
                // SelectedItems keeps the order in which items were selected, not row order, and
                // SelectedIndex follows the last one selected, here Apple at 0.
                Assert.Equal(new[] { list.Items[2], list.Items[0] }, list.SelectedItems.ToArray());
                Assert.Equal(0, list.SelectedIndex);

                // Removing the selected Cherry raises the fifth change; inserting the unselected
                // Date raises none, and Apple's selection moves with it to index 1.
                list.Items.RemoveAt(2);
                list.Items.Insert(0, new C1CheckListItem("Date"));
                Assert.Equal(new[] { "Date", "Apple", "Banana" }, Texts(list));
                Assert.Equal(new[] { list.Items[1] }, list.SelectedItems.ToArray());
                Assert.Equal(5, changes);
            });
        }

        [Fact]
        public void ArrowHomeAndEndKeysMoveTheFocusedRowThatSpaceToggles()
        {
            var list = List("Red", "Green", "Blue", "Cyan", "Magenta");
            Show(list, () =>
            {
                // The click selects and focuses Red; Down twice moves the focus to Blue without
                // selecting it, so Space adds Blue. End then Space adds Magenta, and Home then
                // Space unselects Red.
                Ui.Click(View(list), Row(list, 0));
                foreach (Keys key in new[] { Keys.Down, Keys.Down, Keys.Space })
                    Ui.Key(View(list), key);
                Assert.Equal(new[] { "Red", "Blue" }, list.SelectedItems.Select(i => i.Value).ToArray());
                foreach (Keys key in new[] { Keys.End, Keys.Space, Keys.Home, Keys.Space })
                    Ui.Key(View(list), key);
                Assert.Equal(new[] { "Blue", "Magenta" }, list.SelectedItems.Select(i => i.Value).ToArray());
                Assert.True(View(list).Focused);
            });
        }

        [Fact]
        public void BoundItemsShowTheDisplayMemberStartCheckedFromTheListAndFollowItsChanges()
        {
            // Banana starts checked from Picked and Cherry starts disabled from Sold; the handler
            // is attached after DataSource is set, so it counts only later changes.
            var fruits = new BindingList<Fruit> { new Fruit("Apple"), new Fruit("Banana") { Picked = true }, new Fruit("Cherry") { Sold = true } };
            var list = new C1CheckList();
            list.BindingInfo.DisplayMemberPath = "Name";
            list.BindingInfo.CheckedMemberPath = "Picked";
            list.BindingInfo.DisabledMemberPath = "Sold";
            list.BindingInfo.DataSource = fruits;
            int changes = 0;
            list.SelectionChanged += (s, e) => changes++;
            Show(list, () =>
            {
                Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, Texts(list));
                Assert.Equal(new[] { list.Items[1] }, list.SelectedItems.ToArray());

                // A click on disabled Cherry changes nothing; a click on Apple selects it and
                // writes true to its Picked, for one change.
                Ui.Click(View(list), Row(list, 2).Children[0]);
                Assert.False(list.Items[2].Selected);
                Assert.False(list.Items[2].Enabled);
                Ui.Click(View(list), Row(list, 0).Children[0]);
                Assert.Equal(new[] { list.Items[1], list.Items[0] }, list.SelectedItems.ToArray());
                Assert.True(fruits[0].Picked);
                Assert.Equal(1, changes);

                // Adding a Picked item selects it, the Name change reaches the row, and removing
                // Banana drops both its row and its selection.
                fruits.Add(new Fruit("Date") { Picked = true });
                fruits[0].Name = "Apricot";
                fruits.RemoveAt(1);
                Assert.Equal(new[] { "Apricot", "Cherry", "Date" }, Texts(list));
                Assert.Equal(new[] { "Apricot", "Date" }, list.SelectedItems.Select(i => i.Value).ToArray());
            });
        }

        [Fact]
        public void SelectionModeSingleKeepsOneItemAndExtendedClickSelectsOnlyTheClickedOne()
        {
            var list = List("A", "B", "C");
            Show(list, () =>
            {
                // In the default mode each click toggles one item, so A and B both stay selected,
                // and switching to Extended keeps them.
                Ui.Click(View(list), Row(list, 0));
                Ui.Click(View(list), Row(list, 1));
                list.SelectionMode = C1.Win.Input.SelectionMode.Extended;
                Assert.Equal(new[] { list.Items[0], list.Items[1] }, list.SelectedItems.ToArray());

                // In Extended mode a plain click selects only C, while setting Selected in code
                // still adds A.
                Ui.Click(View(list), Row(list, 2));
                Assert.Equal(new[] { list.Items[2] }, list.SelectedItems.ToArray());
                list.Items[0].Selected = true;

                // Switching to Single leaves one item, here C, and disables the header box.
                list.SelectionMode = C1.Win.Input.SelectionMode.Single;
                Assert.Equal(new[] { list.Items[2] }, list.SelectedItems.ToArray());
                Assert.False(Header(list).Enabled);
                Ui.Click(View(list), Row(list, 1));
                Ui.Click(View(list), Row(list, 1));
                // Setting SelectedIndex in Single mode replaces the selection, and row 1's check
                // box follows its item back to unchecked.
                list.SelectedIndex = 0;
                Assert.Equal(new[] { list.Items[0] }, list.SelectedItems.ToArray());
                Assert.Equal(new[] { false, false }, new[] { list.Items[1].Selected, ((CheckButtonElement)Row(list, 1)).Checked });
            });
        }

        [Fact]
        public void TheHeaderBoxSelectsAndUnselectsAllWithOneSelectionChangedAndShowsTheState()
        {
            var list = List("A", "B", "C");
            list.ShowSelectAll = true;
            list.SelectAllCaption = "All";
            list.UnselectAllCaption = "None";
            int changes = 0;
            list.SelectionChanged += (s, e) => changes++;
            Show(list, () =>
            {
                Assert.Equal("All", Header(list).Text);
                // One header click selects all three items with a single SelectionChanged and
                // switches the header to the unselect caption.
                Ui.Click(View(list), Header(list));
                Assert.Equal(3, list.SelectedItems.Count);
                Assert.Equal(1, changes);
                Assert.Equal(CheckState.Checked, Header(list).CheckState);
                Assert.Equal("None", Header(list).Text);

                Ui.Click(View(list), Row(list, 0));
                Assert.Equal(CheckState.Indeterminate, Header(list).CheckState);
                Assert.Equal("None", Header(list).Text);
                // From the indeterminate state a header click unselects all; the count is 3 after
                // header, row and header clicks.
                Ui.Click(View(list), Header(list));
                Assert.Empty(list.SelectedItems);
                Assert.Equal(3, changes);
                Assert.Equal(CheckState.Unchecked, Header(list).CheckState);

                // The second SelectAll changes nothing and raises nothing, so the count goes 4, 4,
                // then 5.
                list.SelectAll();
                list.SelectAll();
                list.UnselectAll();
                Assert.Equal(5, changes);
                // A null caption falls back to "Select All", and an empty list disables the header
                // box.
                list.SelectAllCaption = null;
                Assert.Equal("Select All", Header(list).Text);
                list.Items.Clear();
                Assert.False(Header(list).Enabled);
            });
        }

        [Fact]
        public void ApplyItemStylesColoursOneItemAndStylesAndColorsShow()
        {
            var list = new C1CheckList();
            // The handler gets the styles of one item at a time, so changing Default for B reddens
            // only that row.
            list.ApplyItemStyles += (s, e) =>
            {
                if ((string)e.Item.Value == "B")
                    e.Styles.Default.BackColor = Color.Red;
            };
            list.Items.AddRange(new[] { new C1CheckListItem("A"), new C1CheckListItem("B"), new C1CheckListItem("C") });
            Show(list, () =>
            {
                Assert.Equal(Color.Red.ToArgb(), Back(list, Row(list, 1)));
                Assert.Equal(SystemColors.Window.ToArgb(), Back(list, Row(list, 0)));

                // Rows read LightYellow, Red and Green, so the handler's colour wins over the
                // list's Styles. BackColor shows below the rows at (90,140) and BorderColor on the
                // left edge at (0,30). With no border, (0,10) falls on row 0.
                list.Styles.Default.BackColor = Color.LightYellow;
                list.Styles.Selected.BackColor = Color.Green;
                list.Items[2].Selected = true;
                list.BackColor = Color.Blue;
                list.BorderColor = Color.Orange;
                Assert.Equal(new[] { Color.LightYellow.ToArgb(), Color.Red.ToArgb(), Color.Green.ToArgb() }, Enumerable.Range(0, 3).Select(i => Back(list, Row(list, i))));
                Assert.Equal(Color.Blue.ToArgb(), Ui.Pixel(View(list), new Point(90, 140)).ToArgb());
                Assert.Equal(Color.Orange.ToArgb(), Ui.Pixel(View(list), new Point(0, 30)).ToArgb());
                list.BorderStyle = BorderStyle.None;
                Assert.Equal(Color.LightYellow.ToArgb(), Ui.Pixel(View(list), new Point(0, 10)).ToArgb());

                // ResetStyles restores Window and Highlight; setting Selected afterwards also sets
                // the tree view's UnfocusedSelected, so a selected row keeps its colour without
                // the focus.
                list.ResetStyles();
                Assert.Equal(SystemColors.Window.ToArgb(), Back(list, Row(list, 0)));
                Assert.Equal(SystemColors.Highlight.ToArgb(), Back(list, Row(list, 2)));
                list.Styles.Selected.BackColor = Color.Green;
                Assert.Equal(Color.Green, list.TreeView.Styles.UnfocusedSelected.BackColor);
            });
        }

        [Fact]
        public void AThemeRecoloursRowsAndHeaderAndNoThemeBringsTheDefaultsBack()
        {
            // The theme keys sit under C1Input, C1MultiSelect, C1CheckList; Common carries the
            // border colour and Header the header row.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Theme><C1Input><C1MultiSelect><C1CheckList>
                <Common><BorderColor>Green</BorderColor></Common>
                <Default><Background><BackColor>Navy</BackColor></Background><ForeColor>White</ForeColor></Default>
                <Selected><Background><BackColor>Orange</BackColor></Background></Selected>
                <UnfocusedSelected><Background><BackColor>Orange</BackColor></Background></UnfocusedSelected>
                <Header><Background><BackColor>Gray</BackColor></Background></Header>
                </C1CheckList></C1MultiSelect></C1Input></Theme>");
            var list = List("A", "B");
            list.ShowSelectAll = true;
            list.BorderStyle = BorderStyle.None;
            Show(list, () =>
            {
                list.Items[1].Selected = true;
                // Applying the theme sets BorderStyle back to FixedSingle so the green border
                // shows. The file is deleted at once, and the checks read only the applied
                // colours: header, row 0, selected row 1 and the left border.
                list.ThemeChanged(new C1Theme(file));
                File.Delete(file);
                Assert.Equal(BorderStyle.FixedSingle, list.BorderStyle);
                Assert.Equal(new[] { Color.Gray.ToArgb(), Color.Navy.ToArgb(), Color.Orange.ToArgb(), Color.Green.ToArgb() },
                    new[] { Back(list, list.TreeView.Element.Children[0]), Back(list, Row(list, 0)), Back(list, Row(list, 1)), Ui.Pixel(View(list), new Point(0, 30)).ToArgb() });

                // A null theme gives all four sampled points their system colours back.
                list.ThemeChanged(null);
                Assert.Equal(new[] { SystemColors.Window.ToArgb(), SystemColors.Window.ToArgb(), SystemColors.Highlight.ToArgb(), SystemColors.ControlDark.ToArgb() },
                    new[] { Back(list, list.TreeView.Element.Children[0]), Back(list, Row(list, 0)), Back(list, Row(list, 1)), Ui.Pixel(View(list), new Point(0, 30)).ToArgb() });
            });
        }

        [Fact]
        public void SelectedItemOfAnotherListOrNullChangesNothing()
        {
            // SelectedItem ignores an item of another list, an unowned item with the same text,
            // and null, so A stays the only selection and the other list is untouched.
            var list = List("A", "B");
            var other = List("A", "B");
            Show(list, () =>
            {
                list.SelectedItem = list.Items[0];
                list.SelectedItem = other.Items[1];
                list.SelectedItem = new C1CheckListItem("B");
                list.SelectedItem = null;
                Assert.Equal(new[] { list.Items[0] }, list.SelectedItems.ToArray());
                Assert.False(other.Items[1].Selected);
            });
        }

        [Fact]
        public void TagHooksSelectDistinctItemsByTextAndAFoundItemIsNoSelection()
        {
            var list = List("red", "green", "red", "blue");
            int changes = 0;
            list.SelectionChanged += (s, e) => changes++;
            // Each AddTagToSelection takes the next unselected item with that text, so the two
            // calls select Items[0], then Items[2]. Replacing red with green unselects Items[0]
            // and selects Items[1].
            list.AddTagToSelection("red");
            list.AddTagToSelection("red");
            list.ReplaceTagInSelection("red", "green");
            Assert.Equal(new[] { list.Items[2], list.Items[1] }, list.SelectedItems.ToArray());

            // ResetTagsInSelection leaves one item per tag, in tag order, and skips pink, which
            // matches no item.
            list.ResetTagsInSelection(new[] { "blue", "red", "pink" });
            Assert.Equal(new[] { list.Items[3], list.Items[0] }, list.SelectedItems.ToArray());
            Assert.Equal(new[] { false, false }, new[] { list.Items[1].Selected, list.Items[2].Selected });
            // "RE" finds the unselected Items[2] despite case, passing over the selected Items[0]
            // and over green, which holds "re" but not at its start.
            Assert.Equal(list.Items[2], list.FindNotSelectedItem("RE", true));
            changes = 0;

            // While finding is enabled, setting Selected raises nothing and the item does not join
            // SelectedItems, so clearing it after DisableFindingItem changes nothing either.
            list.EnableFindingItem();
            list.Items[1].Selected = true;
            list.DisableFindingItem();
            list.Items[1].Selected = false;
            Assert.Equal(2, list.SelectedItems.Count);
            Assert.Equal(0, changes);

            // FilterItems hides the selected Items[0] and Items[3] and keeps the unselected items
            // whose text holds "r" anywhere, green included.
            Assert.True(list.FilterItems("r", list.Items));
            Assert.Equal(new[] { false, true, true, false }, list.TreeView.Element.Children.Skip(1).Select(r => r.Visible));
        }
    }
}
