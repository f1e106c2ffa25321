/*
 * Copies the control's display name, description, subject-availability checkbox and editor content
 * onto the bound report template entity when Save is called.
 */
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Web.UI.Core.UserControls;

public partial class SubjectReports_Controls_Attributes : UpdateEntityUserControl<SubjectReportTemplate>
{
    public override void Save()
    {
        Entity.DisplayName = DisplayName.Text;
        Entity.Description = Description.Text;
        Entity.AvailableToSubjects = AvailableToSubjects.Checked;
        Entity.TemplateForEditing = Editor.Content;
    }
}
