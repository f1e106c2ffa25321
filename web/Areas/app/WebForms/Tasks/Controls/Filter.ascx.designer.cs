public partial class Tasks_Controls_Filter
{
	protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop DateRangeTypeDrop;
	protected global::CymeVik.Web.UI.Controls.Input.Generic.DatePicker FromDate;
	protected global::CymeVik.Web.UI.Controls.Input.Generic.DatePicker ToDate;
	protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop StatusDrop;
	protected global::System.Web.UI.WebControls.DropDownList AssignedToDrop;
	protected global::Telerik.Web.UI.RadCalendar Calendar;
}
