/*
 * Chooses the WPF data template for one dictation property by the name of its data type. The nine
 * template properties are set from XAML, and WPF then calls SelectTemplate for each item.
 * SelectTemplate casts the item to IDictationProperty and maps its PropertyDataType.Type string to
 * one of those templates.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Property.Interface;
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Property.UI
{
    public class PropertyTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate IntegerTemplate { get; set; }
        public DataTemplate FloatTemplate { get; set; }
        public DataTemplate BoolTemplate { get; set; }
        public DataTemplate DateTemplate { get; set; }
        public DataTemplate DateTimeTemplate { get; set; }
        public DataTemplate EnumTemplate { get; set; }
        public DataTemplate MultiEnumTemplate { get; set; }
        public DataTemplate PathTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            Trace.LogEnter("PropertyTemplateSelector", "SelectTemplate");

            {
                if(item == null)
                {
                    return null;
                }
                // Type names must match exactly, in upper case. Any other name falls to the base
                // selector, which returns no template. An item that does not implement
                // IDictationProperty makes the cast throw InvalidCastException.
                switch (((IDictationProperty)item).PropertyDataType.Type)
                {
                    case "STRING": return StringTemplate; 
                    case "INTEGER": return IntegerTemplate;
                    case "FLOAT": return FloatTemplate;
                    case "BOOLEAN": return BoolTemplate;
                    case "DATE": return DateTemplate;
                    case "DATETIME": return DateTimeTemplate;
                    case "ENUM": return EnumTemplate;
                    case "MULTIENUM": return MultiEnumTemplate;
                    case "PATH": return PathTemplate;
                    default: return base.SelectTemplate(item, container);
                }
            }
        }
    }
}
