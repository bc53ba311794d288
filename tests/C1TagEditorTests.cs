using System;
using System.Collections.Generic;
using System.Collections.Specialized;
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
    public class C1TagEditorTests
    {
        #region helpers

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

        private static TextBox Box(C1TagEditor editor) => View(editor).Controls.OfType<TextBox>().Single(b => b.Visible);

        private static List<TagElement> Chips(C1TagEditor editor) => editor.tagEditorElement.Children.OfType<TagElement>().ToList();

        private static string[] ChipTexts(C1TagEditor editor) => Chips(editor).Select(c => c.Text).ToArray();

        private static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });

        /// <summary>Types text into the focused inner box one character at a time, at the caret.</summary>
        private static void Type(C1TagEditor editor, string text)
        {
            Box(editor).Focus();
            foreach (char ch in text)
                Box(editor).SelectedText = ch.ToString();
        }

        private static KeyEventArgs Press(C1TagEditor editor, Keys key)
        {
            var e = new KeyEventArgs(key);
            Raise(Box(editor), "OnKeyDown", e);
            return e;
        }

        private static Point Center(C1TagEditor editor, Element e)
        {
            Rectangle r = View(editor).GetBounds(e);
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        private static MouseEventArgs Mouse(Point p, MouseButtons button = MouseButtons.Left) => new MouseEventArgs(button, 1, p.X, p.Y, 0);

        private static Color Pixel(C1TagEditor editor, Point p)
        {
            XView view = View(editor);
            using (var bmp = new Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                return bmp.GetPixel(p.X, p.Y);
            }
        }

        #endregion

        [Fact]
        public void TypingTheSeparatorOrEnterPlacesATagAndDuplicatesOrAnEmptyBoxPlaceNone()
        {
            var editor = new C1TagEditor();
            Show(editor, () =>
            {
                Type(editor, "red,");
                Assert.Equal(new[] { "red" }, editor.Tags.ToArray());
                Assert.Equal("", Box(editor).Text);
                Type(editor, "Blue");
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "red", "Blue" }, ChipTexts(editor));

                Type(editor, "RED,");
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());
                Box(editor).Text = "blue";
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "red", "Blue" }, editor.Tags.ToArray());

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
                Type(editor, "x");
                Press(editor, Keys.Back);
                Assert.Equal(3, editor.Tags.Count);

                Box(editor).Text = "";
                Press(editor, Keys.Back);
                Assert.Equal(new[] { "a", "b" }, editor.Tags.ToArray());

                editor.tagEditorElement.Layout();
                Element button = Chips(editor)[0].Children.OfType<TagRemoveButtonElement>().Single();
                Raise(View(editor), "OnMouseDown", Mouse(Center(editor, button)));
                Raise(View(editor), "OnMouseUp", Mouse(Center(editor, button)));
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
                Point p = Center(editor, Chips(editor)[1].Children[0]);
                Raise(View(editor), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                Raise(View(editor), "OnDoubleClick", Mouse(p));

                Assert.Equal(new[] { "a", "c" }, ChipTexts(editor));
                Assert.Equal("b", Box(editor).Text);
                Assert.IsType<EditorElement>(editor.tagEditorElement.Children[1]);

                Box(editor).SelectAll();
                Type(editor, "B2");
                Press(editor, Keys.Enter);
                Assert.Equal(new[] { "a", "B2", "c" }, editor.Tags.ToArray());
                Assert.Equal(new[] { "a", "B2", "c" }, ChipTexts(editor));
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
                Assert.Equal("a,b,", editor.Text);

                editor.Separator = ";";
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
                editor.Tags.Add("b");
                editor.DisplayMode = DisplayMode.Text;
                Assert.Empty(Chips(editor));
                Assert.Equal("a,b,", Box(editor).Text);

                var changes = new List<NotifyCollectionChangedEventArgs>();
                editor.Tags.CollectionChanged += (s, e) => changes.Add(e);
                Box(editor).Select(4, 0);
                Type(editor, "c,");
                Assert.Equal(new[] { "a", "b", "c" }, editor.Tags.ToArray());
                Assert.Equal(NotifyCollectionChangedAction.Add, changes.Last().Action);
                Assert.Equal(2, changes.Last().NewStartingIndex);

                Box(editor).Select(2, 2);
                Box(editor).SelectedText = "";
                Assert.Equal(new[] { "a", "c" }, editor.Tags.ToArray());
                Assert.Equal(NotifyCollectionChangedAction.Remove, changes.Last().Action);
                Assert.Equal(1, changes.Last().OldStartingIndex);

                editor.DisplayMode = DisplayMode.Tag;
                Assert.Equal(new[] { "a", "c" }, ChipTexts(editor));
            });
        }
    }
}
