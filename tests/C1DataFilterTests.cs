/*
 * Exercises the data filter control end to end by driving its filter elements and checking which
 * rows a bound grid shows afterwards. Most tests go through Show, which docks the filter beside a
 * grid in a real form, sets the data source after the form is shown, binds the grid to the
 * filter's View, lays out the element tree and then hands filter, grid and view to the test body.
 * Find walks that element tree, and Item picks the filter element of one accordion item. Shown and
 * ShownNames turn the grid's bound rows into a string, so each assertion compares the visible rows
 * after a click, a typed value or a property change. An optional setUp action runs before the data
 * source is set, which is where tests attach FilterAutoGenerating handlers or change the filter's
 * size.
 */
using System;
using C1.Util.Licensing;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.CollectionView;
using C1.DataFilter;
using C1.Framework;
using C1.Win.Calendar;
using C1.Win.C1Themes;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Design;
using C1.Win.DataFilter.View;
using C1.Win.DataFilter.View.FilterElements.CheckListFilter;
using C1.Win.DataFilter.View.FilterElements.DateRangeFilter;
using C1.Win.DataFilter.View.FilterElements.RangeFilter;
using DateEditorElement = C1.Win.DataFilter.View.FilterElements.DateRangeFilter.EditorElement;
using Xunit;


namespace C1.Win.Tests
{
    public class C1DataFilterTests
    {
        /// <summary>
        /// The four properties give the four generated filters in declaration order: a bool, an
        /// int, a DateTime and a string, each expected to get a different kind of filter element.
        /// </summary>
        public class Row
        {
            public bool Active { get; set; }
            public int Count { get; set; }
            public DateTime Date { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Counts 1, 5, 12, 40 and 200 are all different, so Shown can name a row by its Count
        /// alone. The second and fourth rows share a Date and the first and fourth share the Name
        /// Red, so filters on those values match two rows at once. Three rows are Active.
        /// </summary>
        private static List<Row> Rows() => new List<Row>
        {
            new Row { Active = true, Count = 1, Date = new DateTime(2024, 1, 1), Name = "Red" },
            new Row { Active = false, Count = 5, Date = new DateTime(2024, 1, 5), Name = "Green" },
            new Row { Active = true, Count = 12, Date = new DateTime(2024, 1, 10), Name = "Blue" },
            new Row { Active = false, Count = 40, Date = new DateTime(2024, 1, 5), Name = "Red" },
            new Row { Active = true, Count = 200, Date = new DateTime(2024, 1, 20), Name = "Green" },
        };

        /// <summary>
        /// Shows a data filter generating its filters from the rows (or another data source) beside a grid bound to the rows that pass.
        /// </summary>
        private static void Show(Action<C1DataFilter, DataGridView, XView> test, Action<C1DataFilter> setUp = null, object dataSource = null)
        {
            // The form owns both controls once they are added, so leaving the using block disposes
            // the filter and the grid with it.
            using (var form = new Form { ClientSize = new Size(700, 800) })
            {
                var dataFilter = new C1DataFilter { Dock = DockStyle.Left, Width = 320, AutoGenerateFilters = true, HeaderText = "Filters" };
                var grid = new DataGridView { Dock = DockStyle.Fill };
                // The grid is added before the filter because WinForms docks the last-added
                // control first. The Left-docked filter takes its strip, and the Fill grid takes
                // what is left.
                form.Controls.Add(grid);
                form.Controls.Add(dataFilter);
                // setUp runs before DataSource is assigned, so handlers attached here are in place
                // when the filters are generated. Size changes made here also apply before the
                // first layout.
                setUp?.Invoke(dataFilter);
                form.Show();
                // With AutoGenerateFilters on, assigning the data source here produces the filters
                // that the tests find.
                dataFilter.DataSource = dataSource ?? Rows();
                // The grid is bound to the filter's View rather than to the rows, so it lists only
                // the rows that pass the current filters.
                grid.DataSource = dataFilter.View;
                // The filter's first child control is the view that holds the element tree
                // searched by the helpers.
                var view = (XView)dataFilter.Controls[0];
                // Layout gives every element its position and size. Clicks and hover moves aimed
                // at an element's centre depend on these bounds.
                view.Element.Layout();
                test(dataFilter, grid, view);
            }
        }

        // The rows the grid shows, by their Count.
        private static string Shown(DataGridView grid) => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => ((Row)r.DataBoundItem).Count));

        // The table rows the grid shows, by their Name.
        private static string ShownNames(DataGridView grid) => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["Name"]));

        /// <summary>
        /// Recursive pre-order walk that yields every element of type T at or below e, parents
        /// before children and siblings in order. The tests rely on that order, for example the
        /// first ThumbElement of a slider is its lower thumb and the last is its upper one.
        /// </summary>
        private static IEnumerable<T> Find<T>(Element e) where T : Element
        {
            if (e is T t)
                yield return t;
            foreach (Element child in e.Children)
                foreach (T found in Find<T>(child))
                    yield return found;
        }

        /// <summary>
        /// Takes the index-th accordion item in tree order and casts its filter element to T. The
        /// cast throws if that item holds another kind of filter element.
        /// </summary>
        private static T Item<T>(XView view, int index) where T : Element => (T)Find<AccordionElement>(view.Element).ElementAt(index).FilterElement;

        // Types a whole text into an editor and presses Enter.
        private static void Type(TextBoxElement editor, string text)
        {
            // Setting Text alone does not commit the value; the Return key-down is what the tests
            // expect to push the typed value into the filter.
            editor.Text = text;
            Ui.Raise(editor.Control, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>
        /// Only enabled buttons whose text equals the day number are considered, so a disabled
        /// button with the same text is never picked.
        /// </summary>
        private static ButtonElement Day(C1CalendarView calendar, int day) =>
            Find<ButtonElement>(((XView)calendar.Controls[0]).Element).First(b => b.IsEnabled && b.Text == day.ToString());

        /// <summary>
        /// One accordion item per property, headed by the property name, with the filter element
        /// type chosen by the property type. No filter narrows anything yet, so all five rows show.
        /// </summary>
        [Fact]
        public void GeneratedFiltersShowOneHeadedItemEachAndTheGridEveryRow()
        {
            Show((dataFilter, grid, view) =>
            {
                var items = Find<AccordionElement>(view.Element).ToList();
                Assert.Equal(new[] { "Active", "Count", "Date", "Name" }, items.Select(i => Find<HeaderTextElement>(i).Single().Text));
                Assert.Equal(new[] { typeof(BoolFilterElement), typeof(RangeFilterElement), typeof(DateRangeFilterElement), typeof(CheckListFilterElement) },
                    items.Select(i => i.FilterElement.GetType()));
                Assert.All(items, i => Assert.True(i.IsVisible && i.Height > 0));
                Assert.Equal("1,5,12,40,200", Shown(grid));
            });
        }

        [Fact]
        public void BoolCheckBoxRangeThumbAndRangeEditorNarrowTheGrid()
        {
            Show((dataFilter, grid, view) =>
            {
                // Clicking the bool filter sets it to true, which keeps the Active rows with
                // Counts 1, 12 and 200.
                Ui.Click(view, Item<BoolFilterElement>(view, 0));
                Assert.Equal("1,12,200", Shown(grid));

                var range = (RangeFilter)dataFilter.Filters[1];
                var slider = Find<RangeSliderElement>(Item<RangeFilterElement>(view, 1)).Single();
                ThumbElement upper = Find<ThumbElement>(slider).Last();
                // The pointer hovers over the upper thumb, presses on it, and drags to the
                // slider's centre.
                Ui.Raise(view, "OnMouseMove", Ui.Mouse(Ui.Center(view, upper), MouseButtons.None));
                Ui.Raise(view, "OnMouseDown", Ui.Mouse(Ui.Center(view, upper)));
                Ui.Raise(view, "OnMouseMove", Ui.Mouse(Ui.Center(view, slider)));
                // While the button is still down, UpperValue keeps the maximum Count of 200; the
                // drag changes the filter only once the button is released.
                Assert.Equal(200, range.UpperValue);
                Ui.Raise(view, "OnMouseUp", Ui.Mouse(Ui.Center(view, slider)));
                // The slider's centre maps to a bound strictly between 12 and 200. Of the Active
                // rows, Count 200 drops out and 1 and 12 stay.
                Assert.InRange(range.UpperValue, 13, 199);
                Assert.Equal("1,12", Shown(grid));

                // The first numeric editor holds the lower bound. With a lower bound of 10, only
                // Count 12 remains of 1 and 12.
                Type(Find<NumericEditor>(Item<RangeFilterElement>(view, 1)).First(), "10");
                Assert.Equal(10, range.LowerValue);
                Assert.Equal("12", Shown(grid));
                // Clicking the lower thumb without dragging must leave its value alone, so
                // LowerValueChanged is expected not to fire at all.
                var changed = 0;
                slider.LowerValueChanged += (s, e) => changed++;
                Ui.Click(view, Find<ThumbElement>(slider).First());
                Assert.Equal(0, changed);
            });
        }

        [Fact]
        public void DateRangeEditorsAndDropDownCalendarNarrowTheGrid()
        {
            Show((dataFilter, grid, view) =>
            {
                var dates = (DateRangeFilter)dataFilter.Filters[2];
                var element = Item<DateRangeFilterElement>(view, 2);
                // The date is typed in the current culture's short format, so the editor parses it
                // back to the same day. A lower bound of day 4 drops only Count 1, which falls on
                // day 1.
                Type(Find<DateEditor>(element).First(), new DateTime(2024, 1, 4).ToShortDateString());
                Assert.Equal(new DateTime(2024, 1, 4), dates.LowerValue);
                Assert.Equal("5,12,40,200", Shown(grid));

                var upper = Find<DateEditorElement>(element).Last();
                Ui.Click(view, Find<DropDownButtonElement>(upper).Single());
                Assert.True(upper.IsDroppedDown);
                // The drop-down host is read by reflection from the editor's private _dropDownHost
                // field, so the test can reach its calendar.
                var host = (DropDownCalendarHost)typeof(DateEditorElement).GetField("_dropDownHost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(upper);
                C1CalendarView calendar = host.Calendar;
                // The calendar opens with the current upper bound selected, the latest Date among
                // the rows.
                Assert.Equal(new[] { new DateTime(2024, 1, 20) }, calendar.SelectedDates);
                // Picking day 10 closes the drop-down and makes day 10 the upper bound. Only the
                // date part of UpperValue is compared. Count 200, on day 20, now drops out.
                Ui.Click((XView)calendar.Controls[0], Day(calendar, 10));
                Assert.False(upper.IsDroppedDown);
                Assert.Equal(new DateTime(2024, 1, 10), dates.UpperValue.Date);
                Assert.Equal("5,12,40", Shown(grid));
                host.Dispose(); // the editor never disposes its drop-down
            });
        }

        [Fact]
        public void DateTypedIntoTheEditorOneCharacterAtATimeIsKeptUntilEnter()
        {
            Show((dataFilter, grid, view) =>
            {
                var editor = Find<DateEditor>(Item<DateRangeFilterElement>(view, 2)).First();
                var box = (TextBox)editor.Control;
                string date = new DateTime(2024, 1, 4).ToShortDateString();
                box.Focus();
                box.SelectAll();
                Ui.Type(box, date);
                // The text typed one key at a time stays in the editor as typed; the filter's
                // lower bound is expected to change only on the Return below.
                Assert.Equal(date, editor.Text);
                Ui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal(new DateTime(2024, 1, 4), ((DateRangeFilter)dataFilter.Filters[2]).LowerValue);
                Assert.Equal("5,12,40,200", Shown(grid));
            });
        }

        [Fact]
        public void ChecklistItemsSearchBoxSelectAllAndMoreLessNarrowTheGrid()
        {
            Show((dataFilter, grid, view) =>
            {
                // Because of the setUp handler, DisplayedItems is 2. Before More is clicked, only
                // Red and Green are visible, and the select-all item stays hidden.
                var element = Item<CheckListFilterElement>(view, 3);
                var items = Find<CheckListItemElement>(element).ToList();
                // Item 0 is the select-all entry; the names follow in the order they first appear
                // in the rows.
                CheckListItemElement selectAll = items[0], red = items[1], green = items[2], blue = items[3];
                ButtonElement moreLess = Find<ButtonElement>(element).Last();
                Assert.Equal(new[] { "Red", "Green" }, items.Where(i => i.IsVisible).Select(i => i.Text));
                Assert.Equal("More", moreLess.Text);

                // More reveals the select-all item and Blue, and the button then reads Less.
                Ui.Click(view, moreLess);
                Assert.Equal(new[] { "Unselect All", "Red", "Green", "Blue" }, items.Where(i => i.IsVisible).Select(i => i.Text));
                Assert.Equal("Less", moreLess.Text);
                // Unchecking Red leaves some names checked and some not, so select-all turns
                // indeterminate, and Counts 1 and 40 drop out.
                Ui.Click(view, red);
                Assert.Equal(CheckState.Indeterminate, selectAll.CheckState);
                Assert.Equal("5,12,200", Shown(grid));

                // The search "gr" matches Green regardless of case and hides every other item.
                // Unchecking Green then leaves only Blue, Count 12.
                Find<SearchEditor>(element).Single().Text = "gr";
                Assert.Equal(new[] { green }, items.Where(i => i.IsVisible));
                Ui.Click(view, green);
                Assert.Equal("12", Shown(grid));
                // Clearing the search text brings the hidden items, select-all included, back into
                // view.
                Find<SearchEditor>(element).Single().Text = "";
                Assert.True(selectAll.IsVisible);

                // The select-all label names its next action. While any name is checked it reads
                // Unselect All, and clicking it unchecks every name so the grid is empty. The
                // second click checks them all again.
                Assert.Equal("Unselect All", selectAll.Text);
                Ui.Click(view, selectAll);
                Assert.Equal("", Shown(grid));
                Assert.Equal("Select All", selectAll.Text);
                Ui.Click(view, selectAll);
                Assert.Equal("1,5,12,40,200", Shown(grid));
                // Less hides the items past DisplayedItems again, so Blue disappears.
                Ui.Click(view, moreLess);
                Assert.False(blue.IsVisible);
            }, dataFilter => dataFilter.FilterAutoGenerating += (s, e) =>
            {
                // The handler runs for each generated filter, but it changes only the checklist
                // one.
                if (e.Filter is ChecklistFilter names)
                {
                    names.DisplayedItems = 2;
                    names.ShowSearchBox = true;
                }
            });
        }

        [Fact]
        public void SingleSelectionChecklistKeepsItsPickAndSearchPassesAnItemWithoutText()
        {
            Show((dataFilter, grid, view) =>
            {
                var element = Item<CheckListFilterElement>(view, 3);
                // In single selection mode the filter starts with exactly one pick, Red, which
                // matches Counts 1 and 40.
                Assert.Equal(new[] { "Red" }, ((ChecklistFilter)dataFilter.Filters[3]).SelectedItems.Select(i => i.DisplayValue));
                Assert.Equal("1,40", Shown(grid));

                Find<SearchEditor>(element).Single().Text = "gr";
                // Only Green is visible for "gr". The item whose DisplayValue was set to null is
                // hidden without breaking the search.
                Assert.Equal(new[] { "Green" }, Find<CheckListItemElement>(Find<CheckListElement>(element).Single()).Where(i => i.IsVisible).Select(i => i.Text));
            }, dataFilter => dataFilter.FilterAutoGenerating += (s, e) =>
            {
                if (e.Filter is ChecklistFilter names)
                {
                    names.SelectionMode = C1.DataFilter.SelectionMode.Single;
                    names.ShowSearchBox = true;
                    // Items[2] is Blue, since items follow first appearance in the rows: Red,
                    // Green, Blue.
                    names.Items[2].DisplayValue = null;
                }
            });
        }

        [Fact]
        public void DaysPickedInACalendarFilterAndACustomFiltersControlNarrowTheGrid()
        {
            var big = new CheckBox { Text = "Big" };
            var custom = new CustomFilter { HeaderText = "Custom", Control = big };
            // The check box drives the custom filter's Condition. Checked means Count of at least
            // 10, and unchecked sets Condition to null so the filter no longer narrows anything.
            big.CheckedChanged += (s, e) => custom.Condition = big.Checked
                ? new OperationExpression { PropertyName = "Count", FilterOperation = FilterOperation.GreaterThanOrEqualTo, Value = 10 } : null;
            Show((dataFilter, grid, view) =>
            {
                // Added after generation, the custom filter becomes the fifth item, at index 4.
                dataFilter.Filters.Add(custom);
                // The setUp handler swapped the Date filter for a calendar filter, so item 2 hosts
                // a calendar view whose parent is the filter's own view.
                var calendar = (C1CalendarView)Item<CalendarFilterElement>(view, 2).Control;
                Assert.Same(view, calendar.Parent);
                // Day 5 matches Counts 5 and 40, and adding day 20 brings in 200. Clicking day 5
                // again deselects it and leaves only 200. The fourth click reselects day 5, so
                // days 5 and 20, within MaxSelectionCount 2, are picked when the check box is
                // ticked.
                Ui.Click((XView)calendar.Controls[0], Day(calendar, 5));
                Assert.Equal("5,40", Shown(grid));
                Ui.Click((XView)calendar.Controls[0], Day(calendar, 20));
                Assert.Equal("5,40,200", Shown(grid));
                Ui.Click((XView)calendar.Controls[0], Day(calendar, 5));
                Assert.Equal("200", Shown(grid));
                Ui.Click((XView)calendar.Controls[0], Day(calendar, 5));

                // After layout, the custom filter's check box is parented to the view and fits
                // within its item's height.
                view.Element.Layout();
                Assert.Same(view, big.Parent);
                Assert.True(big.Visible && Item<CustomFilterElement>(view, 4).Height >= big.Height);
                big.Checked = true;
                // Count of at least 10 among the rows on days 5 and 20 leaves 40 and 200.
                Assert.Equal("40,200", Shown(grid));
            }, dataFilter => dataFilter.FilterAutoGenerating += (s, e) =>
            {
                // Replacing e.Filter here makes the generator use this calendar filter for Date in
                // place of a date range filter.
                if (e.Property.Name == "Date")
                    e.Filter = new CalendarFilter("Date", true) { MinDate = new DateTime(2024, 1, 1), MaxDate = new DateTime(2024, 1, 31), MaxSelectionCount = 2 };
            });
        }

        [Fact]
        public void HeaderClickCollapsesAndExpandsAFilterAndHeadersShowTheirTexts()
        {
            Show((dataFilter, grid, view) =>
            {
                // The first TextElement in the tree is the control's own header, whose text comes
                // from HeaderText.
                var header = Find<TextElement>(view.Element).First();
                var count = Find<AccordionElement>(view.Element).ElementAt(1);
                var date = Find<AccordionElement>(view.Element).ElementAt(2);
                // Date's top is recorded before Count is collapsed. Collapsing Count moves Date
                // up, and expanding restores the exact same top.
                int top = date.Top;
                Ui.Click(view, Find<ButtonElement>(Find<AccordionElementHeader>(count).Single()).Single());
                Assert.False(dataFilter.Filters[1].Expanded || count.FilterElement.IsVisible);
                view.Element.Layout();
                Assert.True(date.Top < top);
                Ui.Click(view, Find<ButtonElement>(Find<AccordionElementHeader>(count).Single()).Single());
                Assert.True(dataFilter.Filters[1].Expanded && count.FilterElement.IsVisible);
                view.Element.Layout();
                Assert.Equal(top, date.Top);

                Assert.Equal("Filters", header.Text);
                dataFilter.HeaderText = "Rows";
                dataFilter.Filters[1].HeaderText = "Quantity";
                Assert.Equal(new[] { "Rows", "Quantity" }, new[] { header.Text, Find<HeaderTextElement>(count).Single().Text });
                // Hiding the control header and Count's item header removes their height. Date
                // therefore ends above its original top even with Count expanded.
                dataFilter.ShowHeader = false;
                dataFilter.Filters[1].ShowHeader = false;
                view.Element.Layout();
                Assert.False(header.IsVisible || Find<AccordionElementHeader>(count).Single().IsVisible);
                Assert.True(date.Top < top);
            });
        }

        [Fact]
        public void FiltersTallerThanTheControlScrollIntoViewAndTheBarHidesWhenTheyFit()
        {
            Show((dataFilter, grid, view) =>
            {
                // The root element is a scroll panel. At 250 pixels high the filters overflow, so
                // the vertical bar shows and Blue starts below the visible area.
                ScrollBarElement bar = ((ScrollBarPanel)view.Element).ScrollBarVertical;
                var blue = Find<CheckListItemElement>(Item<CheckListFilterElement>(view, 3)).ElementAt(3);
                Assert.True(bar.IsVisible && Ui.Center(view, blue).Y > view.Height);
                Point p = Ui.Center(view, Find<HeaderTextElement>(view.Element).First());
                Ui.Raise(view, "OnMouseMove", Ui.Mouse(p, MouseButtons.None));
                // Ten wheel events of -120, each one downward notch, are raised over the header.
                // This scrolls far enough to bring Blue inside the view.
                for (int i = 0; i < 10; i++)
                    Ui.Raise(view, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, -120));
                Assert.InRange(Ui.Center(view, blue).Y, 0, view.Height);
                // Unchecking Blue removes Count 12 from the grid.
                Ui.Click(view, blue);
                Assert.Equal("1,5,40,200", Shown(grid));

                // At 790 pixels every filter fits and the scroll bar hides. The setUp sets Dock to
                // None so the explicit Size and Height are kept.
                dataFilter.Height = 790;
                view.Element.Layout();
                Assert.False(bar.IsVisible);
            }, dataFilter => { dataFilter.Dock = DockStyle.None; dataFilter.Size = new Size(300, 250); });
        }

        [Fact]
        public void WithoutAutoApplyTheGridChangesOnlyOnApplyFilter()
        {
            Show((dataFilter, grid, view) =>
            {
                var raised = new List<string>();
                // Each handler records its event and whether the sender is the control, so every
                // entry ends in True when the sender matches.
                dataFilter.FilterValueChanged += (s, e) => raised.Add("value " + e.Filter.PropertyName + (s == dataFilter));
                dataFilter.FilterChanging += (s, e) => raised.Add("changing" + (s == dataFilter));
                dataFilter.FilterChanged += (s, e) => raised.Add("changed" + (s == dataFilter));
                dataFilter.AutoApply = false;
                // With AutoApply off, the click changes the bool filter's Value, yet the grid
                // keeps all five rows until ApplyFilter is called.
                Ui.Click(view, Item<BoolFilterElement>(view, 0));
                Assert.True(((BoolFilter)dataFilter.Filters[0]).Value);
                Assert.Equal("1,5,12,40,200", Shown(grid));
                dataFilter.ApplyFilter();
                Assert.Equal("1,12,200", Shown(grid));
                // The value change is reported at click time. Changing and then changed are raised
                // only by ApplyFilter.
                Assert.Equal(new[] { "value ActiveTrue", "changingTrue", "changedTrue" }, raised);
            });
        }

        [Fact]
        public void BeforeTooltipShowGetsTheHoveredElementsValueAndItsHandlersTextIsShown()
        {
            Show((dataFilter, grid, view) =>
            {
                var values = new List<object>();
                dataFilter.BeforeTooltipShow += (s, e) =>
                {
                    Assert.Same(dataFilter, s);
                    values.Add(e.Value);
                    e.ToolTip = e.Filter.PropertyName + ": " + e.Value;
                };
                // The view keeps its tooltip in the private _toolTip field. It may still be null
                // before any tooltip is shown, hence the null-conditional read.
                var toolTip = typeof(XView).GetField("_toolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<Element, string> hover = e =>
                {
                    Ui.Raise(view, "OnMouseMove", Ui.Mouse(Ui.Center(view, e), MouseButtons.None));
                    return ((ToolTip)toolTip.GetValue(view))?.GetToolTip(view);
                };
                dataFilter.Filters[1].ToolTip = "How many";
                Assert.Equal("Count: How many", hover(Find<HeaderTextElement>(view.Element).ElementAt(1)));
                Assert.Equal("Count: 200", hover(Find<ThumbElement>(Item<RangeFilterElement>(view, 1)).Last()));
                Assert.Equal("Name: Green", hover(Find<CheckListItemElement>(Item<CheckListFilterElement>(view, 3)).ElementAt(2)));
                // The event value is the header's ToolTip for a header, the thumb's number as a
                // double for a range, and the item text for a checklist item. The handler's
                // replacement text is what the tooltip then shows.
                Assert.Equal(new object[] { "How many", 200d, "Green" }, values);
            });
        }

        [Fact]
        public void TabMovesTheFocusThroughTheFiltersEditorsInOrder()
        {
            Show((dataFilter, grid, view) =>
            {
                // A second calendar filter for Date is appended as the fifth item so the tab order
                // ends in a hosted control.
                dataFilter.Filters.Add(new CalendarFilter("Date", false));
                view.Element.Layout();
                // ProcessDialogKey is protected, so it is invoked by reflection. It returns true
                // when the control handled the key.
                Func<Keys, bool> press = keys => (bool)dataFilter.GetType().GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dataFilter, new object[] { keys });
                var focused = new List<Element>();
                for (int i = 0; i < 10; i++)
                {
                    Assert.True(press(Keys.Tab));
                    focused.Add(view.FocusedElement);
                }
                // Ten stops in item order: the bool element, the two numeric editors, the two date
                // editors, four checklist items starting with select-all, and the calendar.
                Assert.Equal(new[] { typeof(BoolFilterElement), typeof(NumericEditor), typeof(NumericEditor), typeof(DateEditor), typeof(DateEditor),
                    typeof(CheckListItemElement), typeof(CheckListItemElement), typeof(CheckListItemElement), typeof(CheckListItemElement), typeof(CalendarFilterElement) },
                    focused.Select(e => e.GetType()));
                Assert.Equal(new[] { "Unselect All", "Red", "Green", "Blue" }, focused.OfType<CheckListItemElement>().Select(e => e.Text));
                // When the calendar filter element has the focus, its hosted control holds the
                // actual keyboard focus.
                Assert.True(((CalendarFilterElement)focused[9]).Control.ContainsFocus);
                // Shift+Tab steps back one stop at a time, from the calendar to Blue and then to
                // Green.
                Assert.True(press(Keys.Tab | Keys.Shift));
                Assert.Same(focused[8], view.FocusedElement);
                Assert.True(press(Keys.Tab | Keys.Shift));
                Assert.Same(focused[7], view.FocusedElement);
                // From Green, Tab reaches Blue, then the calendar, and the third Tab moves the
                // focus out of the control.
                press(Keys.Tab);
                press(Keys.Tab);
                press(Keys.Tab);
                Assert.False(dataFilter.ContainsFocus);
            });
        }

        [Fact]
        public void ThemeObjectRecoloursHeaderCaptionsAndEditorsAndNullBringsTheDefaultsBack()
        {
            // The theme XML goes to a temporary file because C1Theme is built from a path here.
            // The file is deleted right after the theme is built.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Theme><C1DataFilter><C1DataFilter>
                <Header><ForeColor>Red</ForeColor></Header>
                <FilterCaption><BackColor>Navy</BackColor><ForeColor>White</ForeColor></FilterCaption>
                <Editor><BackColor>LightYellow</BackColor></Editor>
                </C1DataFilter></C1DataFilter>
                <C1CalendarView><SelectedDay><BackColor>Green</BackColor></SelectedDay></C1CalendarView></Theme>");
            var theme = new C1Theme(file);
            File.Delete(file);
            Show((dataFilter, grid, view) =>
            {
                dataFilter.Filters.Add(new CalendarFilter("Date", false) { SelectedDates = new[] { DateTime.Today } });
                var header = Find<TextElement>(view.Element).First();
                var caption = Find<AccordionElementHeader>(view.Element).First();
                var editor = Find<NumericEditor>(view.Element).First();
                var calendar = (C1CalendarView)Find<CalendarFilterElement>(view.Element).Single().Control;
                Func<Element, Color> back = Element.GetBackColor;
                // Default colours are captured before theming so that applying a null theme can be
                // shown to restore them.
                var defaults = new[] { header.RenderStyle.ForeColor, back(caption), Element.GetForeColor(Find<HeaderTextElement>(caption).Single()), back(editor), calendar.Theme.SelectedDay.BackColor };

                dataFilter.ThemeChanged(theme);
                // Colours are compared through ToArgb because a named Color and an unnamed one
                // with the same ARGB value are not Equal.
                Assert.Equal(new[] { Color.Red, Color.Navy, Color.White, Color.LightYellow, Color.Green }.Select(c => c.ToArgb()),
                    new[] { header.RenderStyle.ForeColor, back(caption), Element.GetForeColor(Find<HeaderTextElement>(caption).Single()), back(editor), calendar.Theme.SelectedDay.BackColor }.Select(c => c.ToArgb()));
                // The editor's back colour also reaches the text box control it hosts.
                Assert.Equal(Color.LightYellow.ToArgb(), editor.Control.BackColor.ToArgb());

                dataFilter.ThemeChanged(null);
                Assert.Equal(defaults, new[] { header.RenderStyle.ForeColor, back(caption), Element.GetForeColor(Find<HeaderTextElement>(caption).Single()), back(editor), calendar.Theme.SelectedDay.BackColor });
            });
        }

        [Fact]
        public void DataSourceThatIsNotAListShowsNoFilters()
        {
            using (var form = new Form())
            {
                // An int is not a list, so generation finds no properties. ApplyFilter runs
                // without throwing, no items appear, and View stays null.
                var dataFilter = new C1DataFilter { AutoGenerateFilters = true, DataSource = 42 };
                form.Controls.Add(dataFilter);
                form.Show();
                dataFilter.GenerateFilters(true);
                dataFilter.ApplyFilter();
                Assert.Empty(dataFilter.Filters);
                Assert.Empty(Find<AccordionElement>(((XView)dataFilter.Controls[0]).Element));
                Assert.Null(dataFilter.View);
            }
        }

        [Fact]
        public void DataSetTableNamedByDataMemberGivesItsFiltersRowsAndColumns()
        {
            var table = new DataTable("Products");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Qty", typeof(int));
            table.Columns.Add("Price", typeof(double));
            table.Columns.Add("Added", typeof(DateTime));
            table.Columns.Add("Active", typeof(bool));
            table.Rows.Add("Tea", 3, 2.5, new DateTime(2024, 1, 3), true);
            table.Rows.Add("Milk", 2, 1.2, new DateTime(2024, 1, 9), false);
            table.Rows.Add("Salt", 5, 0.8, new DateTime(2024, 1, 5), true);
            table.Rows.Add("Rice", 1, 3.0, new DateTime(2024, 1, 7), false);
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            Show((dataFilter, grid, view) =>
            {
                // DataMember selects the Products table from the DataSet. Filters and grid columns
                // follow the table's column order.
                Assert.Equal(new[] { "Name", "Qty", "Price", "Added", "Active" }, dataFilter.Filters.Select(f => f.PropertyName));
                Assert.Equal(new[] { "Name", "Qty", "Price", "Added", "Active" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName));
                var names = Find<CheckListItemElement>(Item<CheckListFilterElement>(view, 0)).ToList();
                Assert.Equal(new[] { "Unselect All", "Tea", "Milk", "Salt", "Rice" }, names.Select(i => i.Text));
                // names[2] is Milk, after Unselect All and Tea; unchecking it removes that row.
                Ui.Click(view, names[2]);
                Assert.Equal("Tea,Salt,Rice", ShownNames(grid));
                // Item 2 is Price's range. A lower bound of 1 drops Salt at 0.8, leaving Tea and
                // Rice.
                Type(Find<NumericEditor>(Item<RangeFilterElement>(view, 2)).First(), "1");
                Assert.Equal("Tea,Rice", ShownNames(grid));
            }, dataFilter => dataFilter.DataMember = "Products", dataSet);
        }

        [Fact]
        public void NullCellsInNumberAndDateColumnsAreLeftOutOfTheRangeBounds()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Qty", typeof(int));
            table.Columns.Add("Added", typeof(DateTime));
            table.Columns.Add("Active", typeof(bool));
            table.Rows.Add("Tea", 3, DBNull.Value, true);
            table.Rows.Add("Milk", DBNull.Value, new DateTime(2024, 1, 9), false);
            table.Rows.Add("Salt", 5, new DateTime(2024, 1, 5), true);
            Show((dataFilter, grid, view) =>
            {
                Assert.Equal(new[] { "Name", "Qty", "Added", "Active" }, dataFilter.Filters.Select(f => f.PropertyName));
                var quantities = Find<NumericEditor>(Item<RangeFilterElement>(view, 1)).ToList();
                // The Qty bounds come from 3 and 5 only, skipping Milk's null cell. The date
                // bounds come from the two non-null dates.
                Assert.Equal(new[] { "3", "5" }, quantities.Select(e => e.Text));
                Assert.Equal(new[] { new DateTime(2024, 1, 5).ToShortDateString(), new DateTime(2024, 1, 9).ToShortDateString() },
                    Find<DateEditor>(Item<DateRangeFilterElement>(view, 2)).Select(e => e.Text));
                // A lower Qty of 4 keeps Salt at 5, drops Tea at 3, and also leaves out Milk,
                // whose Qty is null.
                Type(quantities[0], "4");
                Assert.Equal("Salt", ShownNames(grid));
            }, dataSource: table);
        }

        [Fact]
        public void DesignerVerbsEditGenerateRemoveFiltersAndShowAbout()
        {
            using (var surface = new DesignSurface(typeof(Form)))
            {
                // A design surface hosts the control, which gives it a designer whose verbs can be
                // invoked.
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var dataFilter = (C1DataFilter)host.CreateComponent(typeof(C1DataFilter));
                var designer = (C1DataFilterDesigner)host.GetDesigner(dataFilter);
                dataFilter.AutoGenerateFilters = true;
                dataFilter.DataSource = Rows();
                // In design mode, setting DataSource leaves Filters empty until the Generate
                // filters verb runs.
                Assert.Empty(dataFilter.Filters);
                Assert.Equal(new[] { "Edit filters", "Generate filters", "Remove filters", "About C1DataFilter" }, designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));

                designer.Verbs[1].Invoke();
                Assert.Equal(new[] { "Active", "Count", "Date", "Name" }, dataFilter.Filters.Select(f => f.HeaderText));
                designer.Verbs[2].Invoke();
                Assert.Empty(dataFilter.Filters);

                var dialogs = new List<Form>();
                var texts = new List<string>();
                // Edit filters and About open modal dialogs that would block Invoke. The timer
                // ticks every 100 milliseconds, records open modal forms and the text of any
                // control named Status, and closes them so Invoke returns.
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        dialogs.AddRange(Application.OpenForms.Cast<Form>().Where(f => f.Modal));
                        texts.AddRange(dialogs.SelectMany(f => f.Controls.Find("Status", false)).Select(c => c.Text));
                        dialogs.ForEach(f => f.Close());
                    };
                    timer.Start();
                    designer.Verbs[0].Invoke();
                    // Only the type name's prefix is checked, so any form type whose full name
                    // starts with CollectionEditor's full name passes.
                    Assert.StartsWith(typeof(CollectionEditor).FullName, dialogs.Single().GetType().FullName);
                    designer.Verbs[3].Invoke();
                }
                Assert.IsType<AboutForm>(dialogs.Last());
                Assert.Contains("Evaluation", texts.Single());
            }
        }

        [Fact]
        public void FiltersMovedReplacedRemovedAndClearedInCodeShowAtTheirIndex()
        {
            Show((dataFilter, grid, view) =>
            {
                Func<string> headers = () => string.Join(",", Find<HeaderTextElement>(view.Element).Select(h => h.Text));
                // Move(0, 3) takes Active from the front to the end, and the headers follow the
                // new order.
                dataFilter.Filters.Move(0, 3);
                Assert.Equal("Count,Date,Name,Active", headers());
                // Replacing a filter by index swaps that item's element for a calendar filter
                // element with the new header.
                dataFilter.Filters[1] = new CalendarFilter("Date", false) { HeaderText = "Day" };
                Assert.Equal("Count,Day,Name,Active", headers());
                Assert.IsType<CalendarFilterElement>(Item<Element>(view, 1));
                dataFilter.Filters.RemoveAt(0);
                Assert.Equal("Day,Name,Active", headers());
                dataFilter.Filters.Clear();
                Assert.Equal("", headers());
                // After Clear, GenerateFilters(true) rebuilds the four filters in property order.
                dataFilter.GenerateFilters(true);
                Assert.Equal("Active,Count,Date,Name", headers());
            });
        }

        [Fact]
        public void FiltersAreGeneratedOnceInitializationEnds()
        {
            var dataFilter = new C1DataFilter();
            var generated = 0;
            dataFilter.FilterAutoGenerating += (s, e) => generated++;
            // Between BeginInit and EndInit, setting AutoGenerateFilters and DataSource does not
            // generate anything yet. EndInit then raises FilterAutoGenerating once per property,
            // four times in all.
            dataFilter.BeginInit();
            dataFilter.AutoGenerateFilters = true;
            dataFilter.DataSource = Rows();
            Assert.Empty(dataFilter.Filters);
            dataFilter.EndInit();
            Assert.Equal(4, generated);
            Assert.Equal(4, dataFilter.Filters.Count);
            // The control has no parent form here, so it is disposed explicitly.
            dataFilter.Dispose();
        }
    }
}
