/*
 * Represents one function call found in portal page text, written like '#Name(a, b)', together
 * with its definition and parameter values. Create parses the name and comma-separated values, and
 * InitializeParameters builds one parameter object per definition parameter. Validate reports
 * unknown functions, surplus values and per-parameter problems, and ToString writes the call back
 * out. In Create, a name that does not parse leaves Definition null and the parameter collections
 * unset instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Portals
{
	/// <summary>
	/// This is needed to be serialized, so everything has to have a setter.
	/// Currently use in Portal and Page edit model.
	/// </summary>
	public class PortalPageFunction
	{
		public PortalPageFunctionDefinition Definition { get; private set; }

		public IDictionary<PortalPageFunctionParameterName, PortalPageFunctionParameter> ParameterDictionary { get; set; }

		/// <summary>
		/// Maps to enum PortalPageFunctionName
		/// </summary>
		public string Name { get; private set; }

		public IList<PortalPageFunctionParameter> Parameters { get; set; }

		public PortalPage Page { get; set; }

		private string[] OriginalParameterValues { get; set; }

		/// <summary>
		/// Used when building from the Page
		/// </summary>
		internal static PortalPageFunction Create(PortalPage page, string functionName, string functionParameters)
		{
			PortalPageFunctionDefinition functionDefinition = null;
			try
			{
				// Dots become underscores so that 'Page.Code' matches the enum member Page_Code,
				// and the parse ignores case. The converted text is also what ends up in Name.
				functionName = functionName.Replace(".", "_");
				var name = (PortalPageFunctionName) Enum.Parse(typeof (PortalPageFunctionName), functionName, true);

				functionDefinition = PortalPageFunctionDefinition.Get(name);
			}
			catch { }

			var function = new PortalPageFunction(page, functionDefinition, functionName);
			if (functionDefinition != null)
			{
				if (!string.IsNullOrEmpty(functionParameters))
				{
					// Values are assigned by position in definition order, so a single value
					// cannot contain a comma. The full split array is kept so that Validate can
					// count surplus values.
					function.OriginalParameterValues = functionParameters.Split(new[] { ',' });
					int valuesToAssign = function.OriginalParameterValues.Length;
					// Extra values are ignored here. Example: 'a,b,c' for a two-parameter function
					// assigns 'a' and 'b' but keeps three original values, which Validate reports
					// as too many.
					valuesToAssign = valuesToAssign > functionDefinition.Parameters.Count ? functionDefinition.Parameters.Count : valuesToAssign;

					for (int i = 0; i < valuesToAssign; ++i)
					{
						PortalPageFunctionParameterName name = functionDefinition.Parameters[i].Name;
						PortalPageFunctionParameter parameter = function.ParameterDictionary[name];
						parameter.Value = function.OriginalParameterValues[i].Trim();
                        // The literal text null, in any letter case, stands for an empty value.
                        parameter.Value = parameter.Value.ToLower() == "null" ? "" : parameter.Value;
					}
				}
			}

			return function;
		}

		internal PortalPageFunction(PortalPage page, PortalPageFunctionName name)
		{
			Page = page;
			Definition = PortalPageFunctionDefinition.Get(name);
			Name = name.ToString();

			InitializeParameters(Definition);
		}

		/// <summary>
		/// This is capable of creating functions that are not in the enum.  Used for testing purposes.
		/// </summary>
		internal static PortalPageFunction CreateForTest(PortalPage page, string name)
		{
			// The function is built as Body first so that construction succeeds, then Definition
			// is cleared. If the name does not parse, Definition stays null and the empty
			// collections from the Body setup remain.
			var function = new PortalPageFunction(page, PortalPageFunctionName.Body);
			function.Definition = null;
			try
			{
				var functionName = (PortalPageFunctionName)Enum.Parse(typeof(PortalPageFunctionName), name, true);

				function.Definition = PortalPageFunctionDefinition.Get(functionName);
			}
			catch { }
			// Unlike Create, this keeps the raw name without dot conversion.
			function.Name = name;

			function.InitializeParameters(function.Definition);

			return function;
		}

		private PortalPageFunction(PortalPage page, PortalPageFunctionDefinition functionDefinition, string name)
		{
			Page = page;
			Definition = functionDefinition;
			Name = name;

			InitializeParameters(Definition);
		}

		public IList<CymeVikError> Validate()
		{
			var errors = new List<CymeVikError>();
			if (Definition == null)
			{
				errors.Add(ErrorDefinition.PortalPage.InvalidFunction.ToError(Page.Name, Name));
			}
			else
			{
				if (OriginalParameterValues != null)
				{
					if (OriginalParameterValues.Length > Definition.Parameters.Count)
					{
						errors.Add(ErrorDefinition.PortalPage.FunctionHasTooManyParameters.ToError(Page.Name, Name, Definition.Parameters.Count));
					}
				}

				// Validate each parameter
				foreach (var parameter in Parameters)
				{
					CymeVikError error = parameter.Validate(Name);
					if (error != null)
					{
						errors.Add(error);
					}
				}
			}

			return errors;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			// Values are written in definition order, and output stops at the first null value, so
			// trailing unset parameters are left out. Example: Url with PageCode 'home' gives
			// '#Url(home)'. A function with defined parameters but none set gives '#Name()'.
			foreach (var parameter in Parameters ?? Enumerable.Empty<PortalPageFunctionParameter>())
			{
				if (parameter.Value == null)
				{
					break;
				}

				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				sb.Append(parameter.Value);
			}
			if (ParameterDictionary != null && ParameterDictionary.Count > 0)
			{
				sb.Insert(0, "(");
			}
			sb.Insert(0, Name);
			sb.Insert(0, "#");
			if (ParameterDictionary != null && ParameterDictionary.Count > 0)
			{
				sb.Append(")");
			}

			return sb.ToString();
		}

		private void InitializeParameters(PortalPageFunctionDefinition functionDefinition)
		{
			// Parameters and ParameterDictionary are always built together, so code that checks
			// one may index the other. Each parameter gets the page code for its error messages.
			if (Definition != null)
			{
				Parameters = new List<PortalPageFunctionParameter>();
				ParameterDictionary = new Dictionary<PortalPageFunctionParameterName, PortalPageFunctionParameter>();
				string pageCode = Page == null ? null : Page.Code;

				foreach (var parameterDefinition in functionDefinition.Parameters)
				{
					var parameter = new PortalPageFunctionParameter(parameterDefinition, pageCode);
					Parameters.Add(parameter);
					ParameterDictionary.Add(parameterDefinition.Name, parameter);
				}
			}
		}
	}
}
