using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using SpExec.Common.Resources.Properties;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Property.Interface;

namespace SpExec.Controls.Wpf.Common.ViewModels
{
    /// <summary>
    /// The dictation properties the recorder's properties panel shows and edits, and the command that opens the
    /// full dictation properties dialog.
    /// </summary>
    public class DictationPropertiesVM : ObservableObject
    {
        public DictationPropertiesVM(Action showDictationPropertyDialog)
        {
            ShowDictationPropertyDialogCommand = new RelayCommand(showDictationPropertyDialog);
        }

        public ObservableCollection<IDictationProperty> Properties { get; } = new ObservableCollection<IDictationProperty>();

        public RelayCommand ShowDictationPropertyDialogCommand { get; private set; }

        /// <summary>What the command that opens the full dictation properties dialog does.</summary>
        public void RegisterCommandAction(Action showDictationPropertyDialog)
        {
            ShowDictationPropertyDialogCommand = new RelayCommand(showDictationPropertyDialog);
            RaisePropertyChanged(CreateArgs<DictationPropertiesVM>(vm => vm.ShowDictationPropertyDialogCommand));
        }

        public void AddProperty(IDictationProperty property)
        {
            Properties.Add(property);
        }

        /// <summary>The value of each enabled property among the given ids, by id.</summary>
        public Dictionary<string, object> GetEnabledPropertyValues(string[] propertyIds)
        {
            return Properties.Where(p => p.IsEnabled && propertyIds.Contains(p.PropertyId))
                             .ToDictionary(p => p.PropertyId, p => p.Value);
        }

        /// <summary>Takes the values given by property id; properties not among them keep theirs.</summary>
        public void UpdateProperties(Dictionary<string, object> values)
        {
            foreach (IDictationProperty property in Properties)
            {
                object value;
                if (values.TryGetValue(property.PropertyId, out value))
                    property.Value = value;
            }
        }

        /// <summary>The errors of the enabled properties' values, one line each ("name: error"); empty when all are valid.</summary>
        public string ValidateDictationPropertyChanges()
        {
            var message = new StringBuilder();
            foreach (IDictationProperty property in Properties.Where(p => p.IsEnabled))
            {
                var errors = new List<string>();
                if (property.IsMandatory && (property.Value == null || string.IsNullOrEmpty(property.Value.ToString())
                                             || property.Value.Equals(property.PropertyDataType.DefaultValue)))
                    errors.Add(Resources.ValidationErrorMandatory);
                else if (property.Constraints != null)
                    errors.AddRange(property.Constraints.Select(c => property.PropertyDataType.Validate(property.Value, c))
                                                        .Where(r => !r.IsValid).Select(r => r.ErrorMessage));
                foreach (string error in errors)
                    message.AppendLine(property.PropertyName + ": " + error);
            }
            return message.ToString().TrimEnd();
        }
    }
}
