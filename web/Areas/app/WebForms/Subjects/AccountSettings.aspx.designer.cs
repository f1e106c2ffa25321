public partial class Subjects_AccountSettings
{
    protected global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.UserNS.User> AccountSettings;
}
