using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// A button that clicks when pressed and then again and again while it is held down over it.
	/// </summary>
	public class RepeatButtonElement : ButtonElement
	{
		private Timer _timer;

		internal override bool ClickOnRelease => false;

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			if (_timer == null)
			{
				_timer = new Timer();
				_timer.Tick += (s, a) =>
				{
					if (!IsPressed)
						_timer.Stop();
					else if (IsHot)
					{
						_timer.Interval = 50;
						OnClick();
					}
				};
			}
			_timer.Interval = 400;
			_timer.Start();
			OnClick();
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			_timer?.Stop();
			base.OnMouseUp(e);
		}
	}
}
