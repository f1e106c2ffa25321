/*
 * Builds a BinaryResource.axd link under the given root for a project export, sending the resource
 * type, the project id and the project name.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ExportProjectPageLink : EntityIdPageLink
    {
        public ExportProjectPageLink(string rootUrl) : base("BinaryResource.axd", rootUrl)
        {
        }

        public UrlCreator UrlCreator(int projectId, string projectName)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // This resource type is what picks the export; the sibling export link classes differ
            // from this one only in this value.
            parameters.Add("BinaryResourceType", BinaryResourceType.ProjectExport);
            parameters.Add("ProjectId", projectId);
            parameters.Add("ProjectName", projectName);
            return new UrlCreator(PageId, Url, parameters);
        }
    }
}
