/*
 * Supplies the smart-tag panel for C1DataFilter with four method items. Each item delegates to the
 * same designer operation as the matching verb, or shows the about box.
 */
using System.ComponentModel.Design;
using C1.DataFilter;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DataFilterDesignerActionList : DesignerActionList
    {
        private C1DataFilterDesigner _designer;
        private DesignerActionItemCollection _actions;
        private C1DataFilter _dataFilter;

        public DataFilterDesignerActionList(C1DataFilterDesigner designer)
            : base(designer.Component)
        {
            this._designer = designer;
            _dataFilter = designer.Component as C1DataFilter;
        }

        /// <summary>
        /// Items are built once. Each DesignerActionMethodItem binds by method-name string to the
        /// private methods below, so renaming one of those methods breaks its item; the last
        /// argument sets the category that groups the items.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection()
                {
                    new DesignerActionMethodItem(this, "EditFilters", Strings.DesignStrings.EditFilters, "Filters"),
                    new DesignerActionMethodItem(this, "GenerateFilters", Strings.DesignStrings.GenerateFilters, "Filters"),
                    new DesignerActionMethodItem(this, "RemoveFilters", Strings.DesignStrings.RemoveFilters, "Filters"),
                    new DesignerActionMethodItem(this, "ShowAboutBox", C1DataFilterDesigner.GetAboutVerbCaption(_dataFilter.GetType().Name), "Information"),
                };
            }
            return _actions;
        }

        private void ShowAboutBox()
        {
            _dataFilter.ShowAboutBox();
        }

        private void EditFilters()
        {
            _designer.EditFilters();
        }

        private void GenerateFilters()
        {
            _designer.GenerateFilters();
        }

        private void RemoveFilters()
        {
            _designer.RemoveFilters();
        }
    }
}
