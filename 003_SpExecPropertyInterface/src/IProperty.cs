using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace SpExec.Property.Interface
{
    #region ValidationKey Enumeration
	/// <summary>
	/// Specifies the lookup key of constraint to be used for validation.
	/// </summary>
	public enum ValidationKey
	{
		/// <summary>
		/// Specifies the lookup key of minimum value.
		/// </summary>
		MinValue = 0,

		/// <summary>
		/// Specifies the lookup key of maximum value.
		/// </summary>
		MaxValue = 1,

		/// <summary>
		/// Specifies the lookup key of maximum length.
		/// </summary>
		MaxLength = 2
	}
	#endregion

    #region IDictationProperty Interface
	/// <summary>
	/// Interface to be implemented by the properties.
	/// </summary>
	public interface IDictationProperty
	{
		/// <summary>
		/// The data type of the value.
		/// </summary>
		IPropertyDataType PropertyDataType { get; }

		/// <summary>
		/// Gets the unique identifier to a property. 
		/// </summary>
		string PropertyId { get; }

		/// <summary>
		/// Gets and sets the name of a property.
		/// </summary>
		string PropertyName { get; set; }

		/// <summary>
		/// Holds the current value of the property. 
		/// </summary>
		object Value { get; set; }

		/// <summary>
		/// Gets or sets the ReadOnly state of the property.
		/// </summary>
		bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the status indicating if the property is mandatory.
		/// </summary>
		bool IsMandatory { get; set; }

		/// <summary>
		/// Gets or sets the Enabled state of the property.
		/// </summary>
		bool IsEnabled { get; set; }

		/// <summary>
		/// Stores the validation constraints.
		/// </summary>
		List<ValidationConstraint> Constraints { get; set; }

		/// <summary>
		/// List of predefined values for a property.
		/// </summary>
		IEnumerable PreDefinedValues { get; set; }

		/// <summary>
		/// Indicates if the PredefinedValues is editable.
		/// </summary>
		bool IsEditableList { get; set; }
	}
	#endregion

    #region IPropertyDataType Interface
	/// <summary>
	/// Interface to be implemented by the types of values.
	/// For eg: Numeric, Text, Enum etc.,
	/// </summary>
	public interface IPropertyDataType
	{
		/// <summary>
		/// Gets the default value of specified type.
		/// For eg: Default of Text is String.Empty, Default integer is 0 etc.,
		/// </summary>
		object DefaultValue { get; }

		/// <summary>
		/// Gets the value type.
		/// </summary>
		string Type { get; }

		/// <summary>
		/// Validates the property value with the given validation constraint.
		/// </summary>
		ValidationResult Validate(object propertyValue, ValidationConstraint constraint);
	}
	#endregion

    #region IEnumPropertyDataType Interface
    /// <summary>
	/// Indicates that it is an Enum Property.
	/// </summary>
	public interface IEnumPropertyDataType
	{
		/// <summary>
		/// Holds a mapping of display value with actual value.
		/// </summary>
		SelectableEnumValuePair[] ValueRange { get; }
	}
	#endregion

}
