using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace C1.Util.Localization
{
	/// <summary>
	/// The C1Localizer class may be used to localize controls with minimum effort.
	/// </summary>
	/// <remarks>
	/// <para>
	/// To use it, include a <b>C1Localizer&lt;identifier&gt.cs</b> file that defines
	/// a <b>StringTables</b> class to your project and then call the <see cref="LocalizeForm"/>
	/// method in the constructor of every Form and/or UserControl in your application. 
	/// </para>
	/// <para>
	/// The <b>StringTables</b> class defines static resources containing the translated
	/// strings. It typically overrides the <see cref="StringTables.InitTables">InitTables</see>
	/// method to fill the hashtables <see cref="C1Localizer._htDesc">Description</see>, <see cref="C1Localizer._htCat">Category</see>,
	/// and <see cref="C1Localizer._htGetStr">GetString</see>.
	/// </para>
	/// <para>
	/// The <see cref="LocalizeForm"/> method looks for each control's <b>Text</b>,
	/// and any <see cref="ContextMenu"/> components and their <b>MenuItems</b>.
	/// </para>
	/// <para>
	/// In addition to the language-specific <b>C1Localizer&lt;identifier.cs></b> file, the project must include the generic
	/// <b>C1Localizer.cs</b> file, which defines the <b>C1Localizer</b> and C1DescriptionAttribute classes.
	/// </para>
	/// <para>
	/// You must also set the <b>Localizable</b> property of your forms to <b>true</b> and use <b>C1DescriptionAttribute</b> 
    /// on any controls you use in your form.
	/// </para>
	/// <para>
	/// Please see <b>C1Localizer.cs</b> and <b>StringTables.cs</b> for more details.
	/// </para>
	/// </remarks>
	internal class C1Localizer
	{
		/// <summary>
		/// Fills the hashtables with the translated strings.
		/// </summary>
		private static void InitTables()
		{
			// Tables are filled for the UI culture on first use. All four are rebuilt together
			// whenever the one a caller checks is null.
			CultureInfo ci = CultureInfo.CurrentUICulture;

			_htDesc   = new Hashtable();
			_htCat    = new Hashtable();
			_htGetStr = new Hashtable();
			_htForms  = new Hashtable();
			
			//fill translation tables from the static resources
			StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, ci.Name);
		}

		internal static string GetStringDescription(string key)
		{
			if(_htDesc == null) InitTables();
			// This returns null on a miss, which C1DescriptionAttribute treats as "keep the
			// fallback".
			return (string)_htDesc[key];
		}

		internal static string GetStringCategory(string key)
		{
			if (_htCat == null) InitTables();
			return (string)_htCat[key];
		}

		internal static string GetString(string key)
		{
			if (_htGetStr == null) InitTables();
			string s = (string)_htGetStr[key];
			// Unlike the other getters, a miss returns the key itself, so callers always get
			// displayable text.
			return s != null ? s : key;
		}
		#region ** public

		/// <summary>
		/// Localizes a given Form using the translated strings in the <see cref="C1.Util.Localization"/>
		/// hashtables.
		/// </summary>
		/// <param name="frm">Form to be localized.</param>
        /// <param name="components">Form's Component Container</param>
        internal static void LocalizeForm(Control frm, System.ComponentModel.IContainer components)
		{
			// this form processed
			if(_htForms == null) 
			{
				InitTables();
			}
			// The table is keyed by the control's Name; a form with no entry is left untouched.
			if(_htForms != null && _htForms.Contains(frm.Name))
			{
				Hashtable ht = (Hashtable)_htForms[frm.Name];
                LocalizeControl(frm, components, ht);
			}
		}

		/// <summary>
		/// Localizes a given Form and its ancestor Forms using the translated strings 
		/// in the <see cref="C1.Util.Localization"/> hashtables.
		/// </summary>
		/// <param name="frm">Form to be localized.</param>
		/// <param name="components">Form's Component Container</param>
		/// <param name="miscObjects">Other objects containing user defined item that should be localized.</param>
        /// <remarks>
        /// 	<para>
        /// Developer should use this method to localize inherited forms. 
        /// This method searches the string tables up the form's inheritance tree so that only translations
        /// of unique strings need to be included in the string table for the inherited form.
        /// </para>
        /// <para>
        /// Developer also needs to pass miscellaneous objects on the form that should also be localized.
        /// These objects (including ContextMenu, FileDialog, ListViews, ArrayList, and string arrays) must be inside
        /// the <c>#region C1Localizer</c> and <c>#endregion</c> region of the C# file.
        /// </para>
        /// <example  language="C#">
        /// 
        /// #region C1Localizer
        /// LocalizeInheritedForm(this,components,new Object[] {MenuOptions,openFileDialog1,fileListView.Columns});
        /// #endregion
        /// </example>
        /// <para>
        /// Recurring Control, ToolBar, and Form Properties such as Text, ToolTip, ContextMenu, GridCellStyle.HeaderText, and ToolBarButton properties are already
        /// handled by C1Localizer.</para>
        /// </remarks>
		internal static void LocalizeInheritedForm(Control frm, IContainer components, object[] miscObjects)
        {
            if (_htForms == null) InitTables();
            if(_htForms != null)
            {
                Type type = frm.GetType();
                // The first key is the instance's Name. Later keys are base type names without the
                // namespace; for example, MyApp.Forms.BaseForm is looked up as "BaseForm".
                string key = frm.Name;

                while(true)
                {
                    if (_htForms.Contains(key))
                    {
                        Hashtable ht = (Hashtable)_htForms[key];
                        // Tables are applied derived-first. Lookups use the current text, so text
                        // already translated by a derived table is looked up again under its new
                        // value.
                        LocalizeControl(frm, components, ht);
                        if( miscObjects != null ) 
                        {
                            foreach(object misc in miscObjects) LocalizeMiscObject(misc,ht);
                        }
                    }

                    type    = type.BaseType;
                    // The walk stops at the first base type that is not a Control, so Control
                    // itself is the last key tried.
                    if(typeof(Control).IsAssignableFrom(type) )
                    {
                        key = type.FullName.Replace(type.Namespace + ".",string.Empty);
                    }else{
                        break;
                    }
                }
            }
        }

		/// <summary>
		/// Localizes a given form and its ancestor Forms using the translated strings 
		/// in the <see cref="C1.Util.Localization"/> hashtables.
		/// </summary>
		/// <param name="frm">Form to be localized.</param>
		/// <param name="components">Form's Component Container.</param>
        /// <remarks>
        /// <para>
        /// Developer should use this method to localize inherited forms. 
        /// This method searches the string tables up the form's inheritance tree so that only translations
        /// of unique strings need to be included in the string table for the inherited form.
        /// </para>
        /// </remarks>
		internal static void LocalizeInheritedForm(Control frm, IContainer components) 
		{
			LocalizeInheritedForm(frm, components, null);
		}
		#endregion

		#region ** private

		//localizes the UI controls of a form
		internal static void LocalizeControl(Control ctl, IContainer components, Hashtable ht)
		{
			// Button - Control.get_Text
			string resString = Lookup(ctl.Text, ht);
			// Texts are keyed by their current displayed value, not by control name. A miss leaves
			// the text as it is.
			bool textLocalized = resString != null;
			if(textLocalized) ctl.Text = resString;

			// Context Menu
			if(ctl.ContextMenu != null) 
			{
				LocalizeContextMenuItems(ctl.ContextMenu.MenuItems,ht);
			}
			
			// Tool Tip
			if(ctl is System.Windows.Forms.UserControl && components == null)
			{
				// A UserControl without a container has its ToolTips only in non-public fields of
				// its own runtime type. They are gathered into the container the first one is sited
				// in, so they stay with the control and are disposed with it, or else into a new
				// container. The recursion then reuses it for every child control.
				FieldInfo[] infos = ctl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach(FieldInfo info in infos) 
				{
					if( info.FieldType == typeof(ToolTip) ) 
					{
						ToolTip obj = info.GetValue(ctl) as ToolTip;
						if(components == null) components = obj != null && obj.Site != null ? obj.Site.Container : new Container();
						components.Add(obj);
					}
				}
			}

			if(components != null)
			{
				foreach(IComponent obj in components.Components) 
				{
					ToolTip tip = obj as ToolTip;
					if(tip != null) 
					{
						// Each ToolTip is asked for this control's text. Controls without one
						// yield an empty key, which Lookup skips.
						resString = tip.GetToolTip(ctl);
						resString = Lookup(resString, ht);
						if(resString != null) tip.SetToolTip(ctl,resString);
					}
				}
			}

			// LikeLabel - Remove '<' '>' and setting linkArea
			if(ctl is System.Windows.Forms.LinkLabel) 
			{
				resString = ctl.Text;
				System.Windows.Forms.LinkLabel link = null;

				if(ctl is System.Windows.Forms.LinkLabel) 
					 link = (System.Windows.Forms.LinkLabel)ctl;
                
				// This runs after the Text translation, so the markers come from the translated
				// text. The first '<'..'>' pair marks the link: "Click <here> now" becomes "Click
				// here now" with LinkArea(6, 4) covering "here". Without a valid pair a text
				// translated in this pass is a link as a whole; otherwise the link area is kept, so a
				// later table's pass does not undo the area an earlier one marked.
				int idxFrom = resString.IndexOf('<');
				int idxTo   = resString.IndexOf('>');

				if(idxFrom > -1 && idxTo > -1 && idxTo > idxFrom)
				{
					resString = resString.Replace("<","");
					resString = resString.Replace(">","");
					link.Text = resString;
					link.LinkArea = new LinkArea(idxFrom,idxTo - idxFrom - 1);
				} 
				else if(textLocalized)
				{
					link.LinkArea = new LinkArea(0,resString.Length);
				}
			}

			if(ctl is System.Windows.Forms.ToolBar) 
			{
				System.Windows.Forms.ToolBar tool = (System.Windows.Forms.ToolBar)ctl;
				foreach(System.Windows.Forms.ToolBarButton button in tool.Buttons) 
				{
					resString = Lookup(button.Text, ht);
					if(resString != null) button.Text = resString;
					resString = Lookup(button.ToolTipText, ht);
					if(resString != null) button.ToolTipText = resString;

					if(button.DropDownMenu != null && button.DropDownMenu.MenuItems != null)
						LocalizeContextMenuItems(button.DropDownMenu.MenuItems,ht);
				}
			}

			// format ToolStrip/StatusStrip objects like ToolBar-s by just inspecting their items collection
			if (ctl is System.Windows.Forms.ToolStrip) LocalizeToolStripItems(((System.Windows.Forms.ToolStrip)ctl).Items, ht);
			else if (ctl is System.Windows.Forms.StatusStrip) LocalizeToolStripItems(((System.Windows.Forms.StatusStrip)ctl).Items, ht);
			
			if(ctl is System.Windows.Forms.TabPage) 
			{
				System.Windows.Forms.TabPage page = (System.Windows.Forms.TabPage)ctl;
				resString = Lookup(page.ToolTipText, ht);
				if(resString != null) page.ToolTipText = resString;
			}

			System.Windows.Forms.Form form = ctl as System.Windows.Forms.Form;
			if(form != null && form.Menu != null)
				{
					LocalizeContextMenuItems(form.Menu.MenuItems,ht);
				}

			System.Windows.Forms.DataGrid grid = ctl as System.Windows.Forms.DataGrid;
			if(grid != null) LocalizeDataGridTableStyles(grid.TableStyles, ht);

			// Apply Recursively
			foreach(System.Windows.Forms.Control child in ctl.Controls)
			{
				// Children are handled after their parent, depth-first, with the same container
				// and table.
				LocalizeControl(child, components, ht);
			}
		}

		//localizes context menu items
		internal static void LocalizeContextMenuItems(System.Windows.Forms.Menu.MenuItemCollection items, Hashtable ht)
		{
			foreach(System.Windows.Forms.MenuItem m in items)
			{
				string resString = Lookup(m.Text,ht);
				if(resString != null) m.Text = resString;
				// Submenus are handled recursively at any depth.
				if(m.MenuItems != null) LocalizeContextMenuItems(m.MenuItems,ht);
			}
		}

		private static void LocalizeMiscObject(object obj, Hashtable ht)
		{
			if(obj is ContextMenu) 
			{
				LocalizeContextMenuItems(((ContextMenu)obj).MenuItems,ht);
			} 
			else if(obj is ListView.ColumnHeaderCollection) 
			{
				// ColumnHeaderCollection also implements IList, so it must be tested before the
				// IList branch, which would skip its non-string items. Objects of any other type
				// are ignored.
				LocalizeListViewColumnHeaders((ListView.ColumnHeaderCollection)obj,ht);
			}
			else if(obj is FileDialog) 
			{
				LocalizeFileDialog((FileDialog)obj,ht);
			}
			else if(obj is IList) 
			{
				LocalizeStringIList((IList)obj,ht);
			}
		}

		private static void LocalizeListViewColumnHeaders(ListView.ColumnHeaderCollection headers, Hashtable ht)
		{
			if(headers != null) 
			{
				foreach(ColumnHeader h in headers) 
				{
					string resString = Lookup(h.Text,ht);
					if(resString != null) h.Text = resString;
				}
			}
			
		}


		private static void LocalizeFileDialog(FileDialog dialog, Hashtable ht)
		{
			if(dialog != null) 
			{
				string resString = Lookup(dialog.Title, ht);
				if(resString != null) dialog.Title = resString;
				// The whole Filter string is one key, so a translation must keep FileDialog's
				// "Name|pattern" pairs or setting it throws.
				resString = Lookup(dialog.Filter,ht);
				if(resString != null) dialog.Filter = resString;
			}
		}
		private static void LocalizeDataGridTableStyles(GridTableStylesCollection styles, Hashtable ht)
		{
			if(styles != null) 
			{
				foreach(DataGridTableStyle style in styles) LocalizeDataGridColumnStyles(style.GridColumnStyles, ht);
			}
		}
		private static void LocalizeDataGridColumnStyles(GridColumnStylesCollection styles, Hashtable ht)
		{
			if(styles != null) 
			{
				foreach(DataGridColumnStyle style in styles) 
				{
					string resString = Lookup(style.HeaderText,ht);
					if(resString != null) style.HeaderText = resString;
				}			
			}

		}

		private static void LocalizeToolStripItems (ToolStripItemCollection tsic, Hashtable ht)
		{
			if (tsic != null)
			{
				foreach (ToolStripItem item in tsic)
				{
					// Lookup in hashtables, set translations
					string resString = Lookup(item.Text, ht);
					if (resString != null) item.Text = resString;
					resString = Lookup(item.ToolTipText, ht);
					if (resString != null) item.ToolTipText = resString;

					// Recurse
					if (item is ToolStripDropDownItem) LocalizeToolStripItems(((ToolStripDropDownItem)item).DropDownItems, ht);
					else if (item is ToolStripComboBox) LocalizeStringIList(((ToolStripComboBox)item).Items, ht);
				}
			}
		}

		internal static string Lookup(string key, Hashtable ht)
		{
			// Null or empty keys return null without touching the table, since Hashtable rejects a
			// null key. A miss also returns null, and callers then keep the current text.
			return string.IsNullOrEmpty(key) ? null : (string)ht[key];
		}

		//translates a string-filled IList (collection)
		private static void LocalizeStringIList(IList list, Hashtable ht)
		{
			// Read-only lists are skipped and non-string entries are left in place. String arrays
			// are writable through IList, so the caller's array is changed in place.
			if (list != null && !list.IsReadOnly)
			{
				for (int i=0; i<list.Count; i++)
				{
					string resString = list[i] as string;
					if (resString != null)
					{
						resString = Lookup(resString, ht);
						if (resString != null) list[i] = resString;
					}
				}
			}
		}

		#region ** fields
		private static Hashtable _htDesc = null;
        private static Hashtable _htCat = null;
        private static Hashtable _htGetStr = null;
		private static Hashtable _htForms = null;
		#endregion
		#endregion
	}
}
