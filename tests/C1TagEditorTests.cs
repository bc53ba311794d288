/*
 * Exercises C1TagEditor on its own in a shown form. It covers placing tags by separator or Enter,
 * removing and editing them in place, the text box following the chips, text mode, placeholder,
 * wrapping, header summary, binding, styles, borders, themes and event forwarding. Each test
 * creates an editor, and Show parents it on a visible form, processes pending messages and runs
 * the steps. The helpers reach the editor's view, the visible text box inside it and the
 * TagElement chips, so assertions can compare the Tags collection with what is drawn. One test
 * uses TagEditorModel and TagEditorViewModel directly, without a form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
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
    public class C1TagEditorTests
    {
        #region helpers

        /// <summary>
        /// Width defaults to 260; the wrap test passes 120 so that wrapping moves chips to a second
        /// row.
        /// </summary>
        private static void Show(C1TagEditor editor, Action test, int width = 260)
        {
            using (var form = new Form { ClientSize = new Size(300, 120) })
            {
                editor.Bounds = new Rectangle(10, 10, width, 30);
                form.Controls.Add(editor);
                form.Show();
                Application.DoEvents();
                test();
            }
        }

        private static XView View(C1TagEditor editor) => (XView)editor.Controls[0];

        /// <summary>
        /// Single throws unless exactly one text box in the view is visible.
        /// </summary>
        private static TextBox Box(C1TagEditor editor) => View(editor).Controls.OfType<TextBox>().Single(b => b.Visible);

        /// <summary>
        /// Only TagElement children count as chips; the editing element and the header summary are
        /// other kinds of children.
        /// </summary>
        private static List<TagElement> Chips(C1TagEditor editor) => editor.tagEditorElement.Children.OfType<TagElement>().ToList();

        private static string[] ChipTexts(C1TagEditor editor) => Chips(editor).Select(c => c.Text).ToArray();

        /// <summary>
        /// Hands a KeyEventArgs for the key to Ui.Raise with the name OnKeyDown on the visible text
        /// box.
        /// </summary>
        private static void Press(C1TagEditor editor, Keys key) => Ui.Raise(Box(editor), "OnKeyDown", new KeyEventArgs(key));

        #endregion

        [Fact]
        public void TypingTheSeparatorOrEnterPlacesATagAndDuplicatesOrAnEmptyBoxPlaceNone()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                // The separator ends a tag and clears the box, and Enter does the same for text
                // without a separator.
                Ui.Type(Box(editor), "red,");
                Assert.Equal(new[] { "red" }, editor.Tags.ToArray());
                Assert.Equal("", Box(editor).Text);
                Ui.Type(Box(editor), "Blue");
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "red", "Blue" }, ChipTexts(editor));

                // Duplicates are matched without regard to case, whether ended by separator or by
                // Enter, so "RED" and "blue" add nothing.
                Ui.Type(Box(editor), "RED,");
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());
                Box(editor).Text = "blue";
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());

                // Enter on an empty box adds no empty tag and no chip.
                Box(editor).Text = "";
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());
                Assert.Equal(2, Chips(editor).Count);
            });
        }

        [Fact]
        public void BackspaceInTheEmptyBoxAndARemoveButtonRemoveTags()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                foreach (string tag in new[] { "a", "b", "c" })
                    editor.Tags.Add(tag);
                // Backspace with text in the box only edits the text and removes no tag.
                Ui.Type(Box(editor), "x");
                Press(editor, Keys.Back);
                Assert.Equal(3, editor.Tags.Count);

                // Once the box is empty, Backspace removes the last tag, c.
                Box(editor).Text = "";
                Press(editor, Keys.Back);
                Assert.Equal(new[] { "a", "b" }, editor.Tags.ToArray());

                // Laid out first so the chip's remove button has bounds to click.
                editor.tagEditorElement.Layout();
                Element button = Chips(editor)[0].Children.OfType<TagRemoveButtonElement>().Single();
                Ui.Click(View(editor), button);
                Assert.Equal(new[] { "b" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "b" }, ChipTexts(editor));
            });
        }

        [Fact]
        public void DoubleClickingATagEditsItInPlace()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                foreach (string tag in new[] { "a", "b", "c" })
                    editor.Tags.Add(tag);
                editor.tagEditorElement.Layout();
                // Centre of the second chip's first child, b; the pointer is moved there before
                // the double click.
                Point p = Ui.Center(View(editor), Chips(editor)[1].Children[0]);
                Ui.Raise(View(editor), "OnMouseMove", Ui.Mouse(p, MouseButtons.None));
                Ui.Raise(View(editor), "OnDoubleClick", Ui.Mouse(p));

                // While b is edited its chip is gone, its text is in the box, and an EditorElement
                // takes its place as child 1.
                Assert.Equal(new[] { "a", "c" }, ChipTexts(editor));
                Assert.Equal("b", Box(editor).Text);
                Assert.IsType<EditorElement>(editor.tagEditorElement.Children[1]);

                // Replacing the text and pressing Enter puts B2 back at index 1, between a and c.
                Box(editor).SelectAll();
                Ui.Type(Box(editor), "B2");
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "a", "B2", "c" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "a", "B2", "c" }, ChipTexts(editor));
            });
        }

        [Fact]
        public void MovingLeftFromAnEditedTagAddsJustBeforeIt()
        {
            var model = new TagEditorModel();
            foreach (string tag in new[] { "a", "b", "c" })
                model.Tags.Add(tag);
            using (var viewModel = new TagEditorViewModel(model))
            {
                // Editing tag 1 and then stepping the adding index left gives an adding index of
                // 1, the edited tag's position, and ends editing with -1.
                viewModel.EditingTagIndex = 1;
                viewModel.DecrementAddingTagIndex();
                Assert.Equal(1, viewModel.AddingTagIndex);
                Assert.Equal(-1, viewModel.EditingTagIndex);
            }
        }

        [Fact]
        public void OnAShownFormTheTextBoxFollowsTheLastChip()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                editor.Tags.Add("Oak");
                editor.Tags.Add("Pine");
                // Lets the form handle pending messages so layout after the tag changes takes
                // effect before positions are read.
                Application.DoEvents();
                Ui.Type(Box(editor), "Elm");
                Press(editor, Keys.Enter);
                editor.Tags.Add("Ash");
                Application.DoEvents();
                // Reads the last chip's bounds afresh on every call, since the chips change
                // between the two checks. The box must start 0 to 8 pixels right of that chip.
                Func<int> lastChipRight = () => View(editor).GetBounds(Chips(editor).Last()).Right;
                Assert.InRange(Box(editor).Left, lastChipRight(), lastChipRight() + 8);

                // Removing Oak shifts the remaining chips, and the box follows the new last chip,
                // Ash.
                Element button = Chips(editor)[0].Children.OfType<TagRemoveButtonElement>().Single();
                Ui.Click(View(editor), button);
                Application.DoEvents();
                Assert.Equal(new[] { "Pine", "Elm", "Ash" }, editor.Tags.ToArray());
                Assert.InRange(Box(editor).Left, lastChipRight(), lastChipRight() + 8);
            });
        }

        [Fact]
        public void TagsSetInCodeShowAsChipsAndTextJoinsThemBySeparator()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                editor.Tags.Add("a");
                editor.Tags.Add("b");
                Assert.Equal(new[] { "a", "b" }, ChipTexts(editor));
                // Text puts a separator after every tag, so two tags give "a,b," with a trailing
                // comma.
                Assert.Equal("a,b,", editor.Text);

                editor.Separator = ";";
                // With separator ";", x and y become tags because each is followed by a separator.
                // The unfinished z stays in the box, and Text reads back the whole string.
                editor.Text = "x;y;z";
                Assert.Equal(new[] { "x", "y" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "x", "y" }, ChipTexts(editor));
                Assert.Equal("z", Box(editor).Text);
                Assert.Equal("x;y;z", editor.Text);
            });
        }

        [Fact]
        public void TextModeShowsTagsAsTextAndTypingChangesTags()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                editor.Tags.Add("a");
                // In text mode no chips are drawn and the box holds the tags joined by the
                // separator, while Tags still holds a.
                editor.DisplayMode = DisplayMode.Text;
                Assert.Empty(Chips(editor));
                Assert.Equal("a,", Box(editor).Text);
                Assert.Equal(new[] { "a" }, editor.Tags.ToArray());

                var changes = new List<NotifyCollectionChangedEventArgs>();
                editor.Tags.CollectionChanged += (s, e) => changes.Add(e);
                // The caret at 2 is just after "a,", so typing "b," raises one Add at index 1.
                Box(editor).Select(2, 0);
                Ui.Type(Box(editor), "b,");
                Assert.Equal(new[] { "a", "b" }, editor.Tags.ToArray());
                Assert.Equal(NotifyCollectionChangedAction.Add, changes.Last().Action);
                Assert.Equal(1, changes.Last().NewStartingIndex);

                editor.Tags.Add("c");
                Assert.Equal("a,b,c,", Box(editor).Text);
                // Characters 2 and 3 are "b,"; deleting them raises one Remove at index 1.
                Box(editor).Select(2, 2);
                Box(editor).SelectedText = "";
                Assert.Equal(new[] { "a", "c" }, editor.Tags.ToArray());
                Assert.Equal(NotifyCollectionChangedAction.Remove, changes.Last().Action);
                Assert.Equal(1, changes.Last().OldStartingIndex);

                editor.Tags.Add("a");
                editor.Tags.Add("d");
                // With text "a,c,a,d,", the three characters from 2 are "c,a". Replacing them with
                // d gives "a,d,d," and tags a, d, d, so duplicates are kept in text mode.
                Box(editor).Select(2, 3);
                Box(editor).SelectedText = "d";
                Assert.Equal(new[] { "a", "d", "d" }, editor.Tags.ToArray());
                Assert.Equal("a,d,d,", Box(editor).Text);
                // Replacing the first d, one character at 2, with "c,a" splits it into two tags,
                // giving a, c, a, d.
                Box(editor).Select(2, 1);
                Box(editor).SelectedText = "c,a";
                Assert.Equal(new[] { "a", "c", "a", "d" }, editor.Tags.ToArray());

                // Changing the separator rewrites the box text without changing the tags, and
                // switching back to Tag mode draws them as chips.
                editor.Separator = ";";
                Assert.Equal("a;c;a;d;", Box(editor).Text);
                Assert.Equal(new[] { "a", "c", "a", "d" }, editor.Tags.ToArray());
                editor.DisplayMode = DisplayMode.Tag;
                Assert.Equal(new[] { "a", "c", "a", "d" }, ChipTexts(editor));
            });
        }

        [Fact]
        public void PlaceholderShowsOnlyWhileTheEditorIsEmptyAndUnfocused()
        {
            var editor = new C1TagEditor { Placeholder = "Add tags" };
            var other = new TextBox();
            Show(editor, () =>
            {
                // A second focusable control is added so the editor can lose focus.
                editor.Parent.Controls.Add(other);
                // While empty and unfocused, the box shows the placeholder, yet Text stays empty.
                Assert.Equal("Add tags", Box(editor).Text);
                Assert.Equal("", editor.Text);

                Ui.Type(Box(editor), "a,");
                // With a tag placed, the box stays empty after focus leaves, because the editor is
                // no longer empty.
                other.Focus();
                Assert.Equal("", Box(editor).Text);
                Assert.Equal("a,", editor.Text);

                // Clearing the tags brings the placeholder back.
                editor.Tags.Clear();
                Assert.Equal("Add tags", Box(editor).Text);
            });
        }

        [Fact]
        public void TagWrapRemoveButtonsAndHeaderFormatChangeHowChipsShow()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                foreach (string tag in new[] { "alpha", "beta", "gamma", "delta" })
                    editor.Tags.Add(tag);
                editor.tagEditorElement.Layout();
                // At width 120 without wrapping, all four chips share one Top.
                Assert.Single(Chips(editor).Select(c => c.Top).Distinct());

                editor.TagWrap = true;
                editor.tagEditorElement.Layout();
                // With wrapping on, the last chip starts at or below the first chip's bottom.
                Assert.True(Chips(editor).Last().Top >= Chips(editor).First().Bounds.Bottom);

                // Child 1 of a chip is its remove button. Turning ShowRemoveButton off hides it on
                // existing chips and on a chip added later.
                Assert.All(Chips(editor), c => Assert.True(c.Children[1].Visible));
                editor.ShowRemoveButton = false;
                Assert.All(Chips(editor), c => Assert.False(c.Children[1].Visible));
                editor.Tags.Add("epsilon");
                Assert.False(Chips(editor).Last().Children[1].Visible);

                // Five tags exceed MaxHeaderItems 3, so the chips give way to one summary reading
                // "5 tags". Removing a tag recounts it to 4, still above 3.
                editor.HeaderFormat = "{count} tags";
                editor.MaxHeaderItems = 3;
                Assert.Empty(Chips(editor));
                Assert.Equal("5 tags", editor.tagEditorElement.Children.OfType<HeaderFormatElement>().Single().Text);
                editor.Tags.RemoveAt(0);
                Assert.Equal("4 tags", editor.tagEditorElement.Children.OfType<HeaderFormatElement>().Single().Text);

                // MaxHeaderItems -1 removes the summary and shows every chip again.
                editor.MaxHeaderItems = -1;
                Assert.Empty(editor.tagEditorElement.Children.OfType<HeaderFormatElement>());
                Assert.Equal(new[] { "beta", "gamma", "delta", "epsilon" }, ChipTexts(editor));
            }, 120);
        }

        private class Person
        {
            public string Name { get; set; }
        }

        [Fact]
        public void BoundTagsAreTheListsMembersAndFollowItsChanges()
        {
            var people = new BindingList<Person> { new Person { Name = "Ann" }, new Person { Name = "Bob" } };
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                editor.BindingInfo.DisplayMemberPath = "Name";
                // Tags become the Name values of the bound list's members, in list order.
                editor.BindingInfo.DataSource = people;
                Assert.Equal(new[] { "Ann", "Bob" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "Ann", "Bob" }, ChipTexts(editor));

                // List changes are followed: after adding Cid and removing Ann, the chips read
                // Bob, Cid.
                people.Add(new Person { Name = "Cid" });
                people.RemoveAt(0);
                Assert.Equal(new[] { "Bob", "Cid" }, ChipTexts(editor));

                // Unbinding keeps the current tags and stops following the list, so Dan is not
                // added.
                editor.BindingInfo.DataSource = null;
                people.Add(new Person { Name = "Dan" });
                Assert.Equal(new[] { "Bob", "Cid" }, editor.Tags.ToArray());
            });
        }

        [Fact]
        public void StylesColourTheEditorTagsAndRemoveButtonsByStateAndRaiseStylesChanged()
        {
            var editor = new C1TagEditor();
            int changes = 0;
            editor.StylesChanged += (s, e) => changes++;
            Show(editor, () =>
            {
                editor.Tags.Add("a");
                editor.Styles.Common.BackColor = Color.LightYellow;
                editor.Styles.Tag.BackColor = Color.LightBlue;
                editor.Styles.Tag.Hot.BackColor = Color.Orange;
                editor.Styles.Tag.Pressed.BackColor = Color.Red;
                editor.Styles.Tag.Disabled.BackColor = Color.Gray;
                editor.Styles.RemoveButton.Hot.ForeColor = Color.Green;
                // Each of the six style assignments raises StylesChanged once.
                Assert.Equal(6, changes);

                TagElement chip = Chips(editor)[0];
                Element button = chip.Children[1];
                editor.tagEditorElement.Layout();
                Rectangle r = View(editor).GetBounds(chip);
                // A point 3 pixels inside the chip's left edge at half its height reads the chip's
                // background; (250, 15) lies in the editor background to the right of the chip.
                Point inChip = new Point(r.X + 3, r.Y + r.Height / 2);
                Assert.Equal(Color.LightYellow.ToArgb(), Ui.Pixel(View(editor), new Point(250, 15)).ToArgb());
                Assert.Equal(Color.LightBlue.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());

                // Moving onto the chip paints its hot colour, and a press paints the pressed
                // colour.
                Ui.Raise(View(editor), "OnMouseMove", Ui.Mouse(inChip, MouseButtons.None));
                Assert.Equal(Color.Orange.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());
                Ui.Raise(View(editor), "OnMouseDown", Ui.Mouse(inChip));
                Assert.Equal(Color.Red.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());
                Ui.Raise(View(editor), "OnMouseUp", Ui.Mouse(inChip));

                Point onButton = Ui.Center(View(editor), button);
                Ui.Raise(View(editor), "OnMouseMove", Ui.Mouse(onButton, MouseButtons.None));
                Assert.True(button.IsHot);
                // The remove button's hot ForeColor is read from the centre pixel of its BackImage
                // bitmap rather than from the screen.
                Assert.Equal(Color.Green.ToArgb(), ((Bitmap)button.RenderStyle.BackImage).GetPixel(button.RenderStyle.BackImage.Width / 2, button.RenderStyle.BackImage.Height / 2).ToArgb());

                // Disabling the editor paints the chip in the disabled colour.
                editor.Enabled = false;
                Assert.Equal(Color.Gray.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());
            });
        }

        [Fact]
        public void BorderStyleDrawsTheThemedBorderTheViewsBorderOrNone()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                editor.BorderColor = Color.Blue;
                // x = 0 at mid height lies on the left border.
                Assert.Equal(Color.Blue.ToArgb(), Ui.Pixel(View(editor), new Point(0, 15)).ToArgb());

                // Without a border, that pixel shows the common background colour.
                editor.BorderStyle = BorderStyle.None;
                Assert.Equal(editor.Styles.Common.BackColor.ToArgb(), Ui.Pixel(View(editor), new Point(0, 15)).ToArgb());

                // Fixed3D is given to the view itself, and the element draws no left border of its
                // own.
                editor.BorderStyle = BorderStyle.Fixed3D;
                Assert.Equal(BorderStyle.Fixed3D, View(editor).BorderStyle);
                Assert.Equal(0, editor.tagEditorElement.RenderStyle.Border.Left);

                // FixedSingle goes back to the element's border, so the view has none and the blue
                // border returns.
                editor.BorderStyle = BorderStyle.FixedSingle;
                Assert.Equal(BorderStyle.None, View(editor).BorderStyle);
                Assert.Equal(Color.Blue.ToArgb(), Ui.Pixel(View(editor), new Point(0, 15)).ToArgb());
            });
        }

        [Fact]
        public void AThemeRecoloursTheEditorAndNoThemeRestoresIt()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, @"<Theme><C1Input><C1MultiSelect><C1TagEditor>
                <Common><BorderColor>Red</BorderColor><Background><BackColor>Navy</BackColor></Background></Common>
                <Tag><ForeColor>Yellow</ForeColor><Background><BackColor>Green</BackColor></Background></Tag>
                </C1TagEditor></C1MultiSelect></C1Input></Theme>");
            // Starting with no border shows that the theme switches BorderStyle to FixedSingle.
            var editor = new C1TagEditor { BorderStyle = BorderStyle.None };
            int changes = 0;
            editor.StylesChanged += (s, e) => changes++;
            Show(editor, () =>
            {
                editor.Tags.Add("a");
                editor.tagEditorElement.Layout();
                Rectangle r = View(editor).GetBounds(Chips(editor)[0]);
                Point inChip = new Point(r.X + 3, r.Y + r.Height / 2);
                // Unthemed background and chip colours, kept to check that a null theme restores
                // them.
                Color back = Ui.Pixel(View(editor), new Point(250, 15)), chipBack = Ui.Pixel(View(editor), inChip);

                editor.ThemeChanged(new C1Theme(file));
                File.Delete(file);
                Assert.True(changes > 0);
                Assert.Equal(BorderStyle.FixedSingle, editor.BorderStyle);
                Assert.Equal(Color.Red.ToArgb(), Ui.Pixel(View(editor), new Point(0, 15)).ToArgb());
                Assert.Equal(Color.Navy.ToArgb(), Ui.Pixel(View(editor), new Point(250, 15)).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), Chips(editor)[0].RenderStyle.ForeColor.ToArgb());

                // A null theme restores both backgrounds and resets the chip's ForeColor to
                // SystemColors.ControlText.
                editor.ThemeChanged(null);
                Assert.Equal(back.ToArgb(), Ui.Pixel(View(editor), new Point(250, 15)).ToArgb());
                Assert.Equal(chipBack.ToArgb(), Ui.Pixel(View(editor), inChip).ToArgb());
                Assert.Equal(SystemColors.ControlText.ToArgb(), Chips(editor)[0].RenderStyle.ForeColor.ToArgb());
            });
        }

        [Fact]
        public void MouseAndKeyEventsOfTheInnerPartsReachTheControl()
        {
            var editor = new C1TagEditor();
            var seen = new List<string>();
            editor.Click += (s, e) => seen.Add("Click");
            editor.DoubleClick += (s, e) => seen.Add("DoubleClick");
            editor.MouseDown += (s, e) => seen.Add("MouseDown " + e.Button);
            editor.KeyDown += (s, e) => seen.Add("KeyDown " + e.KeyCode);
            Show(editor, () =>
            {
                // Each input goes to an inner part, the text box or the view, and must reach the
                // editor's handlers in order. The order is the key, a right press in the box, a
                // left press in the view at (250, 25), a click and a double click.
                Press(editor, Keys.A);
                Ui.Raise(Box(editor), "OnMouseDown", Ui.Mouse(new Point(2, 2), MouseButtons.Right));
                Ui.Raise(View(editor), "OnMouseDown", Ui.Mouse(new Point(250, 25)));
                Ui.Raise(View(editor), "OnClick", EventArgs.Empty);
                Ui.Raise(View(editor), "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "KeyDown A", "MouseDown Right", "MouseDown Left", "Click", "DoubleClick" }, seen);
            });
        }
    }
}
