/*
 * Two name/value holders: the untyped one lets its value be replaced after construction, while the
 * generic one fixes both its name and its value once built.
 */
namespace CymeVik.Common.Core
{
	public sealed class NameValue
	{
		#region Constructors

		public NameValue(string name, object value)
		{
			Name = name;
			Value = value;
		}

		#endregion

		#region Properties

		public string Name { get; private set; }

		public object Value { get; set; }

		#endregion
	}

	public sealed class NameValue<T>
	{
		#region Constructors

		public NameValue(string name, T value)
		{
			Name = name;
			Value = value;
		}

		#endregion

		#region Properties

		public string Name { get; private set; }

		public T Value { get; private set; }

		#endregion
	}
}
