/*
 * Pairs a variable id with its external value. Value is an untyped object, so the business value
 * passes to serialization as it is.
 */
using System.Net.Http;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiExternalVariableValueModel
	{
		public int Id { get; set; }

		public object Value { get; set; }

		public ApiExternalVariableValueModel()
		{
		}
		
		public ApiExternalVariableValueModel(DataEntryExternalVariableValue externalValue)
		{
			this.Id = externalValue.VariableId;
			this.Value = externalValue.Value;
		}
	}
}
