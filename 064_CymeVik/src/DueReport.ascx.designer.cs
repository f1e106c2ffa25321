public partial class Subjects_Controls_DueReport
{
    protected global::CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel1;
}
