/*
 * Lets a container hand out its list of elements that can take focus.
 */
using C1.Framework;
using System.Collections.Generic;

namespace C1.Win.DataFilter.View
{
    internal interface IFocusContainer
    {
        List<Element> GetFocusableElements();
    }
}
