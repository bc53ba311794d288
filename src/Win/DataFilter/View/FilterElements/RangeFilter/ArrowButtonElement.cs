/*
 * Repeat button base that stores the numeric EditorElement which the up and down subclasses step.
 */
#nullable enable

using C1.Framework;

namespace C1.Win.DataFilter.View.FilterElements.RangeFilter
{
    internal class ArrowButtonElement : RepeatButtonElement
    {
        public ArrowButtonElement(EditorElement editor)
        {
            Owner = editor;
        }

        protected EditorElement Owner { get; private set; }
    }
}
