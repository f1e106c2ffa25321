using System;
using System.ComponentModel;
using System.Linq.Expressions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
	/// <summary>
	///     Raise INotifyPropertyChange events in a consistent and efficient manner.
	///     Use the struct overload as much as makes sense and use the string overload
	///     for structures and classes where applicable.
	/// </summary>
	public class NotifyPropertyChangeBase<TClass> : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Gives a property name from a lambda, such as x =&gt; x.Name giving "Name", so names are
		/// not typed as strings.
		/// </summary>
		public static string PropertyName<TReturn>(Expression<Func<TClass, TReturn>> expression)
		{
			return ReflectionUtils.GetPropertyName(expression);
		}

		/// <summary>
		///     Change struct property.
		///     Use for all structs and arrays of structs and strings only if originalValue is known to never be null.
		///     Use string or object overloads for classes and lists of classes.
		/// </summary>
		/// <param name="property">Name of property.</param>
		/// <param name="originalValue">Original Value.</param>
		/// <param name="newValue">New Value.</param>
		protected void ChangeProperty<T>(string property, ref T originalValue, T newValue)
			where T : struct
		{
			// Equals on a struct compares by value, so no event is raised for an unchanged value.
			if (originalValue.Equals(newValue))
			{
				return;
			}

			OnPropertyChanging(property);
			originalValue = newValue;
			OnPropertyChanged(property);
		}

		/// <summary>
		///     Change string property.
		/// </summary>
		/// <param name="property">Name of property.</param>
		/// <param name="originalValue">Original Value.</param>
		/// <param name="newValue">New Value.</param>
		protected void ChangeProperty(string property, ref string originalValue, string newValue)
		{
			// The string == operator compares contents, and null equals null.
			if (originalValue == newValue)
			{
				return;
			}

			OnPropertyChanging(property);
			originalValue = newValue;
			OnPropertyChanged(property);
		}

		/// <summary>
		///     Change Object.
		///     PERFORMANCE HIT!
		///     Only use as an option of last resort.
		///     Use for all arrays of objects.
		/// </summary>
		/// <param name="property">Property Name.</param>
		/// <param name="originalValue">Original value.</param>
		/// <param name="newValue">New value.</param>
		protected void ChangeProperty<T>(string property, ref object originalValue, object newValue)
		{
			// Reference comparison on object, so boxed equal values still raise the events.
			if (originalValue == newValue)
			{
				return;
			}

			OnPropertyChanging(property);
			originalValue = newValue;
			OnPropertyChanged(property);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		///     Raise the PropertyChanged event with the specified property name.
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Reads the field twice; a handler removed between the check and the call on another
			// thread can cause a null call.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		///     Raise the PropertyChanging event with the specified propertyName.
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			if (PropertyChanging != null)
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
	}
}
