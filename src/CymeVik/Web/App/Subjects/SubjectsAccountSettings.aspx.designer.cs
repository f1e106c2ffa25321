namespace CymeVik.Web.App.Subjects
{
	public partial class SubjectsAccountSettings
	{
		protected global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.UserNS.User> AccountSettings;
	}
}
