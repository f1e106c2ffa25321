using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A value shown in a list or timeline, keyed by its variable (or system variable) id.
	/// </summary>
	public class DisplayVariableValueModel
	{
		public int Id { get; set; }

		public VariableType VariableType { get; set; }

		public object Value { get; set; }

		public DisplayVariableValueModel()
		{
		}

		public DisplayVariableValueModel(int id, VariableType variableType, object value)
		{
			Id = id;
			VariableType = variableType;
			Value = value;
		}
	}
}
