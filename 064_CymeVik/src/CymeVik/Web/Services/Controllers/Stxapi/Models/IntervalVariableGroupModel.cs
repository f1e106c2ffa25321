using CymeVik.Business.Intervals;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A variable group attached to an interval, and whether subjects enter its data.
	/// </summary>
	public class IntervalVariableGroupModel
	{
		public int IntervalId { get; set; }

		public int VariableGroupId { get; set; }

		public int? UserGroupId { get; set; }

		public bool AllowSubjectsToEnterData { get; set; }

		public IntervalVariableGroupModel()
		{
		}

		public IntervalVariableGroupModel(IntervalVariableGroup intervalVariableGroup)
		{
			IntervalId = intervalVariableGroup.IntervalId;
			VariableGroupId = intervalVariableGroup.VariableGroupId;
			UserGroupId = intervalVariableGroup.UserGroupId;
			AllowSubjectsToEnterData = intervalVariableGroup.AllowSubjectsToEnterData;
		}
	}
}
