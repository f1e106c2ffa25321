/*
 * Builds page-link URLs that carry workspace, project and subject ids plus a task type, passing
 * them as named parameters to the inherited UrlCreator.
 */
using CymeVik.Business.Tasks;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class WorkspacdIdProjectIdSubjectIdTaskTypePageLink : PageLink
    {
        public WorkspacdIdProjectIdSubjectIdTaskTypePageLink(string url, string rootUrl, string idSuffix)
            : base(url, rootUrl, idSuffix)
        {
        }

        /// <summary>
        /// The task type is passed as its enum name, not its numeric value.
        /// </summary>
        public UrlCreator UrlCreator(int? workspaceId, int? projectId, int? subjectId, TaskType taskType)
        {
            var parameters = new CymeVik.Common.Core.ParameterCollection();
            // The three ids are nullable and are added even when null.
            parameters.Add("WorkspaceId", workspaceId);
            parameters.Add("ProjectId", projectId);
            parameters.Add("SubjectId", subjectId);
            parameters.Add("TaskType", taskType.ToString());
            // Calls the inherited overload that takes the parameter collection.
            return UrlCreator(parameters);
        }
    }
}
