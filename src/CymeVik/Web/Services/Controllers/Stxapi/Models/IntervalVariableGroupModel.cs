using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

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

		/// <summary>
		/// Category, order and reward points are read when an interval is saved; the interval's
		/// stored group link does not carry them.
		/// </summary>
		public VariableGroupCategory VariableGroupCategory { get; set; }

		public int DisplayOrder { get; set; }

		public int RewardPoints { get; set; }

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
