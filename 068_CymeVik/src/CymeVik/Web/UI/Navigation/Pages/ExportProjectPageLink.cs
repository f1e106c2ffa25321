/*
 * Page link that builds a URL to BinaryResource.axd requesting a project export. The parameters
 * set the resource type to Project and carry the project id and name. ProjectId uses the same key
 * that BinaryResource.ProjectId reads.
 */
using CymeVik.Business.Core;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ExportProjectPageLink : EntityIdPageLink
    {
        #region Constructors (1)

        public ExportProjectPageLink()
            : base("BinaryResource.axd", "~")
        { }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1)

        public UrlCreator UrlCreator(int projectId, string projectName)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("BinaryResourceType", BinaryResourceType.Project);
            parameters.Add("ProjectId", projectId);
            parameters.Add("ProjectName", projectName);
            return new UrlCreator(PageId, Url, parameters);
        }

        #endregion Methods
    }
}
