/*
 * Supplies the greeting for the no-encounter-due view. It uses the named template only when the
 * project shows subject names and the subject has a first or last name, then fills in the
 * subject's fields and the current user's name.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class SubjectHome_Controls_NoEncounterDue : EntityUserControl<Subject>
{
    protected string Introduction
    {
        get
        {
            string headerText =
                ResourceContext.ResourceProvider.GetText(ResourceType.Label,
                    ( !string.IsNullOrEmpty(Entity.FirstName) || !string.IsNullOrEmpty(Entity.LastName) ) && Project.IsSubjectNameShown
                        ? "SubjectHomeOverviewTemplate" : "SubjectHomeOverviewTemplateNoName");

            var userName = CymeVik.Web.UI.Security.CymeVikPrincipal.Current.SecurityContext.Username;

            return SubjectDataEntryTemplateUtils.ReplaceSubjectFields(Project.IsSubjectNameShown, headerText, userName, Entity);
        }
    }
}
