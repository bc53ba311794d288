/*
 * Wraps one C1TreeNode as a check-list item and forwards Enabled, Selected and Value to that node,
 * so the item holds no state of its own. Equality and hashing also follow the wrapped node. The
 * internal text helpers build case-insensitive matching on the string form of Value.
 */
using System;
using C1.Win.TreeView;
using C1.Win.Input.Localization;
using System.ComponentModel;

namespace C1.Win.Input
{
	public class C1CheckListItem
	{
		#region Data Members

		C1TreeNode _node = null;

		#endregion Data Members

		#region Constructor

		public C1CheckListItem()
		{
			_node = new C1TreeNode();
		}

		public C1CheckListItem(object value)
		{
			_node = new C1TreeNode(value);
		}

		/// <summary>
		/// Keeps a reference to an existing node instead of creating one, so changes made through
		/// this item show on that node.
		/// </summary>
		internal C1CheckListItem(C1TreeNode node)
		{
			_node = node;
		}

		#endregion Constructor

		#region Public Properties

		[C1Category("Behavior")]
		[C1Description("C1CheckListItem.Enabled", "Gets or sets a value indicating whether this item is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return _node.Enabled;
			}
			set
			{
				_node.Enabled = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1CheckListItem.Selected", "Gets or sets a value indicating whether the item is in the selected state.")]
		public bool Selected
		{
			get
			{
				return _node.Selected;
			}
			set
			{
				_node.Selected = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1CheckListItem.Value", "Gets or sets the value of the item.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
		public object Value
		{
			// A node that belongs to a collection is read through index 0, while a detached node
			// uses the parameterless GetValue; the setter below mirrors this choice.
			get
			{
				if (_node.ParentCollection != null)
				{
					return _node.GetValue(0);
				}
				return _node.GetValue();
			}
			set
			{
				if (_node.ParentCollection != null)
				{
					_node.SetValue(value, 0);
				}
				else
				{
					_node.SetValue(value);
				}
			}
		}

		#endregion Public Properties

		#region Internal Methods and Properties

		internal C1TreeNode Node
		{
			get 
			{
				return _node;
			}
		}

        #endregion Internal Methods and Properties

        #region Object overrides

		/// <summary>
		/// Two separate wrappers around the same node compare equal, and GetHashCode uses the node
		/// as well so hashing agrees with Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			C1CheckListItem item = obj as C1CheckListItem;
			if (item != null)
			{
				return _node.Equals(item._node);
			}
			return false;
		}

		public override int GetHashCode()
		{
			return _node.GetHashCode();
		}

		#endregion Object overrides

		#region Implementation
		/// <summary>
		/// A null Value gives an empty string, so the helpers below can call string methods on the
		/// result without a null check.
		/// </summary>
		internal string GetText()
		{
			object o = Value;

			if (o != null)
				return o.ToString();
			
			return string.Empty;
		}

		/// <summary>
		/// Both sides are lower-cased before searching, so for Value "Apple" and substring "PL" the
		/// result is 1, and it is -1 when there is no match.
		/// </summary>
		internal int IndexOfIgnoreCase(string substring)
		{
			return GetText().ToLower().IndexOf(substring?.ToLower());
		}

		/// <summary>
		/// A null text is compared as null and gives false; otherwise "ABC" matches "abc".
		/// </summary>
		internal bool EqualsIgnoreCase(string text)
		{
			return GetText().ToLower().Equals(text?.ToLower());
		}

        #endregion Implementation
    }
}
