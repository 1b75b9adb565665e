using System.ComponentModel;
using SpExec.Common.Utility;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Property.Interface
{
	public class SelectableEnumValuePair : ObservableObject, ISelectableEnumValue
	{
		private object _Value;
		private string _DisplayValue;
		private bool _IsSelected;

		/// <summary>
		/// Creates an instance of SelectableEnumValuePair class.
		/// </summary>
		public SelectableEnumValuePair()
		{
		}

		/// <summary>
		/// Creates an instance of SelectableEnumValuePair class.
		/// </summary>
		public SelectableEnumValuePair(string displayValue)
		{
			this._DisplayValue = displayValue;
			this._Value = null;
		}

		/// <summary>
		/// Creates an instance of SelectableEnumValuePair class.
		/// </summary>
		public SelectableEnumValuePair(string displayValue, object value)
		{
			this._Value = value;
			this._DisplayValue = displayValue;
		}

		static readonly PropertyChangedEventArgs _IsSelectedChangedArgs = ObservableObject.CreateArgs<SelectableEnumValuePair>(o => o.IsSelected);

		/// <summary>
		/// Defines if the value is selected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this._IsSelected;
			}
			set
			{
				if (this._IsSelected != value)
				{
					this._IsSelected = value;
					RaisePropertyChanged(_IsSelectedChangedArgs);
				}
			}
		}

		/// <summary>
		/// Value corresponding to the display value.
		/// </summary>
		public object Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				this._Value = value;
			}
		}

		/// <summary>
		/// Display value.
		/// </summary>
		public string DisplayValue
		{
			get
			{
				return this._DisplayValue;
			}
			set
			{
				this._DisplayValue = value;
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return this._DisplayValue;
		}
	}
}
