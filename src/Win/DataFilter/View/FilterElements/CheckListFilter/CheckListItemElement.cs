/*
 * Check box bound to one ChecklistItem. It copies the item's DisplayValue and Selected into Text
 * and Checked, follows the item's PropertyChanged to keep them in step, and writes user changes to
 * Checked back to Selected. It acts as a radio button when its owner is not multiselect, and gets
 * its tooltip from handlers of the enclosing DataFilterView's BeforeTooltipShow.
 */
using C1.DataFilter;
using C1.Win.DataFilter.Styles;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    internal class CheckListItemElement : CheckBoxElement
    {
        C1.Framework.TextElement _text;
        CheckListElement _owner;
        private ChecklistItem _item;

        public CheckListItemElement(CheckListElement owner)
        {
            _owner = owner;
            _text = GetTextElement(true);
            _text.Style = new C1.Framework.Style();
            Style = new C1.Framework.Style();
            HitTestable = true;
            Focusable = true;
        }

        public CheckListItemElement(CheckListElement owner, ChecklistItem item) : this(owner)
        {
            Item = item;
        }

        public ChecklistItem Item
        {
            get => _item;
            set
            {
                // Unsubscribing from the previous item keeps a reassigned element, or one set to
                // null, from reacting to the old item.
                if (_item != null)
                {
                    _item.PropertyChanged -= Item_PropertyChanged;
                }
                _item = value;
                if (_item != null)
                {
                    Text = this.Item.DisplayValue;
                    Checked = Item.Selected;
                    _item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property names are handled; changes to any other property are
            // ignored.
            switch (e.PropertyName)
            {
                case "DisplayValue":
                    Text = Item.DisplayValue;
                    break;
                case "Selected":
                    Checked = Item.Selected;
                    break;
            }
        }



        public override bool IsRadio => (_owner != null && !_owner.IsMultiselected);

        public override void ApplyStyle(DataFilterTheme theme)
        {
            base.ApplyStyle(theme);

            // The horizontal margin is widened by 2 over what base.ApplyStyle set, and the text
            // gets a 2-pixel first side margin, spacing the glyph from the label.
            Style.Margins = new C1.Framework.Thickness(Style.Margins.Width + 2, Style.Margins.Height);
            _text.Style.Margins = new C1.Framework.Thickness(2, 0, 0, 0);
        }
        /// <summary>
        /// Prevent manually unchecking a radio box, since this could result in no selection
        /// </summary>
        protected override void OnClick()
        {
            // A click on a radio that is already checked is dropped; any other click reaches the
            // base.
            if(!Checked || !IsRadio)
                base.OnClick();
        }

        protected override void OnCheckedChanged()
        {
            // Selected is updated before the base call, so anything that runs from the base call
            // reads the new value.
            if (Item != null)
            {
                Item.Selected = Checked;
            }

            base.OnCheckedChanged();
        }

        public override string ToolTipText
        {
            get
            {
                if (Item != null)
                {
                    DataFilterView v = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                    AccordionElement acc = (AccordionElement)GetParentOfType(typeof(AccordionElement));
                    // The event args carry the enclosing accordion's Filter and the item's Value.
                    // A handler may cancel, which gives an empty tooltip, or supply ToolTip text.
                    var e = new BeforeTooltipShowEventArgs(acc.Filter, Item.Value);
                    v.RaiseBeforeTooltipShow(e);
                    if (e.Cancel)
                        return string.Empty;
                    else
                        return e.ToolTip;
                }
                else
                    return string.Empty;
            }
        }
    }
  }
