/*
 * Lists the variables an expression depends on, each with its current value from an
 * ExpressionGenerator. Date values are first rewritten from the client's text into JSON date text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.UI.VariablePanel;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiDependentVariableModel
	{
		public string Value { get; set; }

		public int VariableGroupId { get; set; }

		public int VariableId { get; set; }

		public ApiDependentVariableModel()
		{
		}

		/// <summary>
		/// The constructor is private, so outside code builds instances only through FromDictionary
		/// or by deserialization.
		/// </summary>
		private ApiDependentVariableModel(IVariable variable, string value)
		{
			VariableGroupId = variable.VariableGroupId;
			this.VariableId = variable.VariableId;
			Value = value;
		}

		public static IList<ApiDependentVariableModel> FromDictionary(ExpressionGenerator generator)
		{
			var variables = new List<ApiDependentVariableModel>();
			foreach (var dependentVariable in generator.DependentVariables.Values)
			{
				// Each value is looked up by the dependent variable's id and stays the raw string
				// the generator holds.
				var value = generator.GetVariableValue(dependentVariable.VariableId);

				// Look at the type of the value, since GetVariableValue returns the date as is (in the format coming from the client, which should be mm/dd/yyyy)
				if (!string.IsNullOrEmpty(value) && (dependentVariable.VariableType == VariableType.Date))
				{
					// ParseNeutralDate turns the client's text into a date. Json.NET writes it as
					// a quoted ISO 8601 string, and Replace strips the quotes so Value holds the
					// bare text. Null or empty values and non-date variables skip this step and
					// pass through unchanged.
					value = JsonConvert.SerializeObject(DateUtils.ParseNeutralDate(value)).Replace("\"", "");
				}

				variables.Add(new ApiDependentVariableModel(dependentVariable, value));
			}
			return variables;
		}
	}
}
