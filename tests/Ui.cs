using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Tests
{
    /// <summary>Acts on shown controls as a user or the message loop does, for the control tests.</summary>
    internal static class Ui
    {
        /// <summary>Calls a protected Control.OnXxx handler with its event data.</summary>
        public static void Raise(Control c, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });

        /// <summary>Mouse data at a point; a move without a button has no click.</summary>
        public static MouseEventArgs Mouse(Point p, MouseButtons button = MouseButtons.Left) =>
            new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, p.X, p.Y, 0);

        /// <summary>The centre of an element once its view is laid out.</summary>
        public static Point Center(XView view, Element e)
        {
            view.Element.Layout();
            Rectangle r = view.GetBounds(e);
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>Moves the mouse onto the centre of an element and clicks it there.</summary>
        public static void Click(XView view, Element e)
        {
            Point p = Center(view, e);
            Raise(view, "OnMouseMove", Mouse(p, MouseButtons.None));
            Raise(view, "OnMouseDown", Mouse(p));
            Raise(view, "OnMouseUp", Mouse(p));
        }

        /// <summary>Presses a key in a focused control as the message loop does: a dialog key goes to the form, any other to the control.</summary>
        public static void Key(Control c, Keys key)
        {
            var m = Message.Create(c.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
            if (!c.PreProcessMessage(ref m))
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
        }

        /// <summary>A pixel of a control as it draws itself.</summary>
        public static Color Pixel(Control c, Point p)
        {
            using (var bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                return bmp.GetPixel(p.X, p.Y);
            }
        }

        /// <summary>Focuses a text box and types text at its caret one character at a time.</summary>
        public static void Type(TextBox box, string text)
        {
            box.Focus();
            foreach (char ch in text)
                box.SelectedText = ch.ToString();
        }
    }
}
