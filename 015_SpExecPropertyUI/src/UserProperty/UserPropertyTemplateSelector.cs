/*
 * Picks the WPF template for a user settings field from its UserPropertyType. Text fields get
 * StringTemplate and choice fields get EnumTemplate, both set from XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Property.UI.UserProperty
{
    public class UserPropertyTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate EnumTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Trace.LogEnter("UserPropertyTemplateSelector", "SelectTemplate");

            {
                if (item == null)
                {
                    return null;
                }
                // Other types fall to the base selector, which returns no template. Items that are
                // not a UserProperty make the cast throw.
                switch (((SpExec.Property.UI.UserProperty.UserProperty)item).Type)
                {
                    case UserPropertyType.String: return this.StringTemplate;
                    case UserPropertyType.Enum: return this.EnumTemplate;
                    default: return base.SelectTemplate(item, container);
                }
            }
        }
    }
}
