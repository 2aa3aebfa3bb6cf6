using System;

namespace AtRevitGuiWrapper
{
    public unsafe partial class CAtRevitGuiViewRef
    {
        /// <summary>
        /// Sets the context to highlight (with highlight set) the dimension of the current property in place of the
        /// previous property's; the property names are those that CAtRevitGuiHelperRef.GetPropertyItemIndex lists, any
        /// other name is no dimension.
        /// </summary>
        public void GetDrawContext(string previousProperty, string currentProperty, bool highlight, CDrawContextRef context)
        {
            CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
            int previous = helper.GetPropertyItemIndex(previousProperty);
            int current = helper.GetPropertyItemIndex(currentProperty);
            Module1.HighlightViewPropertyChange(m_pView, &previous, &current, highlight, context.NativeContext);
        }
    }
}
