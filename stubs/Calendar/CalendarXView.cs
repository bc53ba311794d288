// Part of the stand-in for C1.Win.Calendar.C1CalendarView (another product): the view that shows the month.
// The calendar's MouseDown, MouseUp and KeyDown are raised from here after the view has handled the input, so
// a handler of MouseDown finds the pressed day captured and a handler of MouseUp finds the day picked.
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Calendar
{
    /// <summary>
    /// The view of a <see cref="C1CalendarView"/>: arrows, PageUp, PageDown, Enter, Escape and F4 are input
    /// keys for it.
    /// </summary>
    internal class CalendarXView : XView
    {
        private readonly C1CalendarView _owner;

        public CalendarXView(C1CalendarView owner)
        {
            _owner = owner;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Enter:
                case Keys.Escape:
                case Keys.F4:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _owner.RaiseMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _owner.RaiseMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            _owner.ProcessKey(e);
        }
    }
}
