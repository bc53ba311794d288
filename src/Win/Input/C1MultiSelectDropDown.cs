/*
 * Hosts a C1CheckList in a borderless top-level popup that opens below or above its owning
 * C1MultiSelect and closes on outside interaction. Show hooks the owner's Leave event and the
 * owner form's Deactivate, LocationChanged and SizeChanged events, then detaches the window from
 * any parent, sizes and places it, and installs an application-wide message filter. Hide removes
 * the filter and those handlers. While the filter is installed, navigation keys go to the check
 * list's first child, and mouse presses outside both the popup and the owner's drop-down button
 * close it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Input
{
    internal class C1MultiSelectDropDown : Control, IMessageFilter
    {
		#region ** fields

		private const int CS_SAVEBITS = 0x0800;
		private const int CS_DROPSHADOW = 0x00020000;
		private const int WS_CHILD = 0x40000000;
		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_COMPOSITED = 0x02000000;
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int SW_SHOWNORMAL = 1;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCLBUTTONDBLCLK = 0x00A3;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_RBUTTONDOWN = 0x0204;

		int c_defaultHeight = 200;
		/// <summary>
		/// This is the height used when the list has neither items nor Select All and the owner's
		/// DropDownHeight is not marked for serialization.
		/// </summary>
		int c_defaultHeightWithoutItems = 15;

		C1CheckList _checkList = null;
		C1MultiSelect _ownerControl = null;
		Form _ownerForm = null;

		#endregion ** fields

		#region ** ctor

		public C1MultiSelectDropDown(C1MultiSelect ownerControl)
		{
			_ownerControl = ownerControl;

			InitializeComponent();
		}

		#endregion ** ctor

		#region ** properties

		public C1CheckList CheckList
		{
			get
			{
				return _checkList;
			}
		}

		public int DefaultHeight
		{
			get
			{
				return c_defaultHeight;
			}
		}

		public C1MultiSelect OwnerControl
		{
			get
			{
				return _ownerControl;
			}
			set
			{
				if (_ownerControl != value)
				{
					_ownerControl = value;
				}
			}
		}

		#endregion ** properties

		#region ** overrides

		/// <summary>
		/// The popup does not take activation, so the owner keeps focus. As a topmost tool window
		/// it floats above the form without a taskbar entry, and it gets a drop shadow on newer
		/// systems.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				cp.ClassStyle |= CS_SAVEBITS;
				if (IsWinXPOrBetter)
				{
					cp.ClassStyle |= CS_DROPSHADOW;
				}
				cp.ExStyle |= WS_EX_NOACTIVATE | WS_EX_COMPOSITED | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
				// A zero parent and the popup style make the window top-level, so its Location
				// is in screen coordinates rather than relative to a container.
				cp.Parent = IntPtr.Zero;
				cp.Style = (cp.Style & ~WS_CHILD) | WS_POPUP;

				return cp;
			}
		}

		#endregion ** overrides

		#region ** singletons

		private static bool IsWinXPOrBetter
		{
			get
			{
				Version v = Environment.OSVersion.Version;
				// Major 6 or higher passes at once; 5.1 passes only when MajorRevision is at least
				// 1, and 5.0 never passes.
				return (v.Major > 5 || (v.Major == 5 && v.Minor >= 1 && v.MajorRevision >= 1));
			}
		}

		#endregion ** singletons

		#region ** public methods

		/// <summary>
		/// This undoes the subscriptions made by Show, using the form stored at show time, so the
		/// same form is unsubscribed even if the owner has since moved to another one.
		/// </summary>
		public new void Hide()
		{
			DetachMessageFilter();

			if (_ownerControl != null)
			{
				_ownerControl.Leave -= new EventHandler(_ownerControl_Leave);

				Form f = _ownerForm;
				if (f != null)
				{
					f.Deactivate -= new EventHandler(OwnerForm_Deactivate);
					f.LocationChanged -= new EventHandler(OwnerForm_LocationChanged);
					f.SizeChanged -= new EventHandler(OwnerForm_SizeChanged);
				}
				_ownerForm = null;
			}

			base.Hide();
		}

		/// <summary>
		/// The handle must exist before SetParent and ShowWindow use it. Bounds are set before
		/// ShowWindow so the popup appears at its final position and size, and the filter is added
		/// last.
		/// </summary>
		public new void Show()
		{
			if (!IsHandleCreated)
			{
				CreateControl();
			}

			if (_ownerControl != null)
			{
				_ownerControl.Leave += new EventHandler(_ownerControl_Leave);

				_ownerForm = _ownerControl.FindForm();
				Form f = _ownerForm;
				if (f != null)
				{
					f.Deactivate += new EventHandler(OwnerForm_Deactivate);
					f.LocationChanged += new EventHandler(OwnerForm_LocationChanged);
					f.SizeChanged += new EventHandler(OwnerForm_SizeChanged);
				}
			}

			// Now attach the top-level control
			Win32.SetParent(
				Handle,
				IntPtr.Zero);

			UpdateDropDownBounds();

			Win32.ShowWindow(Handle, SW_SHOWNORMAL);

			AttachMessageFilter();
		}

		#endregion ** public methods

		#region ** private methods

		/// <summary>
		/// Starts from the small empty height and switches to DropDownHeight when the list has
		/// content or that height was set. It then shrinks to the laid-out tree height if the
		/// content is shorter; with DropDownHeight 200, tree height 120 and a BorderStyle value of
		/// 1, it returns 122. While the popup has no size yet, the list is undocked during layout
		/// and docked again before returning.
		/// </summary>
		private int CalculateHeight()
		{
			bool isEmpty = Size.IsEmpty;
			if (isEmpty)
			{
				_checkList.Dock = DockStyle.None;
			}

			int height = c_defaultHeightWithoutItems;

			bool checkItemsCount = _checkList.ShowSelectAll || (_checkList.Items.Count > 0);
			if (_ownerControl != null && (checkItemsCount || _ownerControl.ShouldSerializeDropDownHeight()))
			{
				height = _ownerControl.DropDownHeight;
			}
			
			C1.Framework.Element nestedView = _checkList?.TreeView?.Element;
			if (nestedView != null)
			{
				nestedView.Layout();

				int clientHeight = nestedView.Height + (2 * (int)_checkList.BorderStyle); // 2*borderStyle for nested view border and checkList's border

				// Shrinking happens only when there is content, so an empty list with an explicit
				// DropDownHeight keeps that full height.
				if (checkItemsCount && clientHeight < height)
				{
					height = clientHeight;
				}
			}

			if (isEmpty)
			{
				_checkList.Dock = DockStyle.Fill;
			}

			return height;
		}

		void InitializeComponent()
		{
			Visible = false;
			TabStop = false;

			_checkList = new C1CheckList();

			_checkList.Dock = DockStyle.Fill;

			Controls.Add(_checkList);
		}

		private void _ownerControl_Leave(object sender, EventArgs e)
		{
			Hide();
		}

		private void OwnerForm_Deactivate(object sender, EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Moving or resizing the form closes the popup rather than repositioning it, since its
		/// screen location is fixed only when it is shown.
		/// </summary>
		private void OwnerForm_LocationChanged(object sender, EventArgs e)
		{
			Hide();
		}

		private void OwnerForm_SizeChanged(object sender, EventArgs e)
		{
			Hide();
		}

		// Update bounds of the drop down box.
		//
		private void UpdateDropDownBounds()
		{
			// Update width
			if (_ownerControl != null)
			{
				// The popup is never narrower than the owner control and grows to DropDownWidth
				// when that is larger.
				int width = Math.Max(_ownerControl.Width, _ownerControl.DropDownWidth);
				int height = CalculateHeight();

				// Now show this control under the owner element.
				int offsetScreenX = 0;
				int offsetScreenY = 0;

				Form f = _ownerForm;
				if (f != null)
				{
					// First check do we have space under owner element
					Rectangle ownerBounds = _ownerControl.Parent.RectangleToScreen(_ownerControl.Bounds);

					offsetScreenX = ownerBounds.X;
					offsetScreenY = (ownerBounds.Y + ownerBounds.Height);

					// The working area comes from the screen holding the form's location, not the
					// owner control's.
					Screen s = Screen.FromPoint(f.Location);
					if (s != null)
					{
						int screenTop = s.WorkingArea.Top;
						int screenBottom = s.WorkingArea.Bottom;

						// The popup stays below when its bottom fits above the working-area
						// bottom, flips above when it fits there, and otherwise stays below. For
						// example, with owner top 880, owner bottom 900, height 200 and screen
						// bottom 1040, the sum 1100 does not fit below, so the popup opens at 680.
						if ((ownerBounds.Y + ownerBounds.Height + height) < screenBottom)
						{
							offsetScreenY = (ownerBounds.Y + ownerBounds.Height);
						}
						else if (screenTop < (ownerBounds.Y - height))
						{
							offsetScreenY = (ownerBounds.Y - height);
						}
					}

					Location = new System.Drawing.Point(offsetScreenX, offsetScreenY);
				}
				else // If no owner form, we'll check parent's bounds
				{
					Rectangle ownerBounds = _ownerControl.Parent.RectangleToScreen(_ownerControl.Bounds);

					offsetScreenX = ownerBounds.X;
					offsetScreenY = (ownerBounds.Y + ownerBounds.Height);

					Location = new System.Drawing.Point(offsetScreenX, offsetScreenY);
				}

				Size = new System.Drawing.Size(width, height);
			}
		}

		private void AttachMessageFilter()
		{
			Application.AddMessageFilter(this);
		}

		private void DetachMessageFilter()
		{
			Application.RemoveMessageFilter(this);
		}

		#endregion ** private methods

		#region IMessageFilter interface members

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_KEYDOWN:
					if (_checkList != null && Visible)
					{
						// The current modifiers are ORed into the key code, except when the raw
						// code equals ModifierKeys as an int. As a result, only unmodified
						// navigation keys match the cases below, and Shift+Down, for example,
						// passes through.
						Keys keyCode = ((int)m.WParam == (int)ModifierKeys ? (Keys)(int)m.WParam : (Keys)(int)m.WParam | ModifierKeys);

						switch (keyCode)
						{
							case Keys.Space:
							case Keys.PageUp:
							case Keys.PageDown:
							case Keys.End:
							case Keys.Home:
							case Keys.Up:
							case Keys.Down:
							case Keys.F4:
								// Matched keys are sent to the check list's first child control
								// and swallowed by returning true, so the focused owner does not
								// also handle them.
								Control c = _checkList.Controls[0];

								Win32.SendMessage(
									c.Handle,
									WM_KEYDOWN,
									(int)keyCode,
									0);
								return true;
						}
					}
					break;

				case WM_NCLBUTTONDOWN:
				case WM_NCLBUTTONDBLCLK:
				case WM_LBUTTONDOWN:
				case WM_LBUTTONDBLCLK:
				case WM_RBUTTONDOWN:
					// Presses anywhere in the application are checked, and the popup closes unless
					// the cursor is inside its own bounds or over the owner's drop-down button.
					Point screenPoint = MousePosition;

					bool hasPointOnOwner = false;
					MultiSelectDropDownButtonElement btn = _ownerControl?.MultiSelectElement?.ButtonElement;
					Form f = _ownerForm;
					if (btn != null && f != null)
					{
						Rectangle rect = btn.Bounds;
						// Button bounds are relative to the owner control, so they are compared with
						// the click in screen coordinates.
						hasPointOnOwner = _ownerControl.RectangleToScreen(rect).Contains(screenPoint);
					}

					if(!Bounds.Contains(screenPoint) && !hasPointOnOwner)
						Hide();
					break;

				default:
					break;
			}
			// Mouse messages are never consumed, so a click still reaches its target after the
			// popup closes.
			return false;
		}

		#endregion
	}
}
