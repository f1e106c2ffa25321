using CymeVik.Business.Intervals;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// How one variable (or system variable) of an interval is shown in lists and on the
	/// timeline, and whether it gives a custom entity's open or close date.
	/// </summary>
	public class IntervalVariableSettingModel
	{
		public int Id { get; set; }

		public int IntervalId { get; set; }

		public int? VariableId { get; set; }

		public int? SystemVariableId { get; set; }

		public bool PrimaryKey { get; set; }

		public bool DisplayInList { get; set; }

		public bool DisplayOnTimeline { get; set; }

		public bool CustomEntityOpenDate { get; set; }

		public bool CustomEntityCloseDate { get; set; }

		public string Heading { get; set; }

		public int DisplayOrder { get; set; }

		public IntervalVariableSettingModel()
		{
		}

		public IntervalVariableSettingModel(IntervalVariableSetting setting)
		{
			Id = setting.IntervalVariableSettingId;
			IntervalId = setting.IntervalId;
			VariableId = setting.VariableId;
			SystemVariableId = setting.SystemVariableId;
			PrimaryKey = setting.PrimaryKey;
			DisplayInList = setting.DisplayInList;
			DisplayOnTimeline = setting.DisplayOnTimeline;
			CustomEntityOpenDate = setting.CustomEntityOpenDate;
			CustomEntityCloseDate = setting.CustomEntityCloseDate;
			Heading = setting.Heading;
			DisplayOrder = setting.DisplayOrder;
		}

		public IntervalVariableSetting ToBusinessObject()
		{
			var setting = new IntervalVariableSetting();
			UpdateBusinessObject(setting);
			return setting;
		}

		/// <summary>
		/// Sets every value but the setting's own id.
		/// </summary>
		public void UpdateBusinessObject(IntervalVariableSetting setting)
		{
			setting.IntervalId = IntervalId;
			setting.VariableId = VariableId;
			setting.SystemVariableId = SystemVariableId;
			setting.PrimaryKey = PrimaryKey;
			setting.DisplayInList = DisplayInList;
			setting.DisplayOnTimeline = DisplayOnTimeline;
			setting.CustomEntityOpenDate = CustomEntityOpenDate;
			setting.CustomEntityCloseDate = CustomEntityCloseDate;
			setting.Heading = Heading;
			setting.DisplayOrder = DisplayOrder;
		}
	}
}
