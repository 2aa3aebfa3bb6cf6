// Stand-in for the WPF toolkit's property grid (not served here): the control, its item base and the order
// attribute, with only the properties and the event that the vehicle details window uses. A plain control that
// holds its settings; it draws no grid.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit.PropertyGrid")]

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public abstract class PropertyItemBase : Control
    {
    }

    public class PropertyGrid : Control
    {
        public bool IsReadOnly { get; set; }
        public bool ShowSortOptions { get; set; }
        public bool ShowSearchBox { get; set; }
        public string FilterWatermark { get; set; }
        public object SelectedObject { get; set; }

        public object SelectedProperty { get; set; }

#pragma warning disable CS0067 // raised by the real control when the user selects a row
        public event RoutedPropertyChangedEventHandler<PropertyItemBase> SelectedPropertyItemChanged;
#pragma warning restore CS0067
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
