/*
 * Builds a BinaryResource.axd link under the given root for a subject medication export, with the
 * project id and name.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Core;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ExportSubjectMedicationPageLink : EntityIdPageLink
    {
        public ExportSubjectMedicationPageLink(string rootUrl) : base("BinaryResource.axd", rootUrl)
        {
        }

        public UrlCreator UrlCreator(int projectId, string projectName)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // Selects the subject medication export; the remaining parameters match those of the
            // other export links exactly.
            parameters.Add("BinaryResourceType", BinaryResourceType.SubjectMedicationExport);
            parameters.Add("ProjectId", projectId);
            parameters.Add("ProjectName", projectName);
            return new UrlCreator(PageId, Url, parameters);
        }
    }
}
