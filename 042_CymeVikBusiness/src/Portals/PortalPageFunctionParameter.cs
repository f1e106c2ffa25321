using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Portals
{
	/// <summary>
	/// This is needed to be serialized, so everything has to have a setter.
	/// Currently use in Portal and Page edit model.
	/// </summary>
	public class PortalPageFunctionParameter
	{
		private readonly string _pageCode;

		public PortalPageFunctionParameterDefinition Definition { get; private set; }

		public string Value { get; set; }

		public PortalPageFunctionParameter(PortalPageFunctionParameterDefinition definition, string pageCode)
		{
			Definition = definition;
			_pageCode = pageCode;
		}

		public T GetValue<T>()
		{
			return TypeConvert.ChangeType<T>(Value);
		}

		/// <summary>
		/// Null or empty text, including a literal null turned into "", yields the default.
		/// </summary>
		public T GetValue<T>(T defaultValue)
		{
			if (string.IsNullOrEmpty(Value))
			{
				return defaultValue;
			}
			return TypeConvert.ChangeType<T>(Value);
		}

		/// <summary>
		/// Only the first error is returned: a missing required value first, then a type mismatch.
		/// Empty values skip the type check.
		/// </summary>
		public CymeVikError Validate(string functionName)
		{
			// Required test
			if (Definition.Required && string.IsNullOrEmpty(Value))
			{
				return ErrorDefinition.PortalPage.MissingParameter.ToError(_pageCode, functionName);
			}

			// Type check
			if (!string.IsNullOrEmpty(Value))
			{
				// The page code in errors is the one captured at construction.
				if (!TypeConvert.CanChangeType(Value, Definition.ParameterType))
				{
					return ErrorDefinition.PortalPage.InvalidParameterType.ToError(_pageCode, functionName, Value, Definition.ParameterType.Name);
				}
			}

			return null;
		}
	}
}
