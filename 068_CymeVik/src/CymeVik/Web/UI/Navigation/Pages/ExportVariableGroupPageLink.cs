/*
 * Builds URLs to BinaryResource.axd under the application root that request a variable group CSV
 * export. The URL carries either a group identity plus a category, or a category alone.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ExportVariableGroupPageLink : EntityIdPageLink
    {
        /// <summary>
        /// PageLink appends a slash to the "~" root, so the URL is ~/BinaryResource.axd and the
        /// page id is BinaryResource.axd.
        /// </summary>
        public ExportVariableGroupPageLink() : base("BinaryResource.axd", "~")
        {

        }

        public UrlCreator ExportAllUrlCreator(VariableGroupCategory category)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("BinaryResourceType", BinaryResourceType.VariableGroupCsv);
            pc.Add("VariableGroupCategory", category);
            pc.Add("ExportAll", false);
            // Only the Project and Subject categories add the current project id from
            // ContextManager, and that id may be null.
            if (category == VariableGroupCategory.Project || category == VariableGroupCategory.Subject)
            {
                pc.Add("ProjectId", ContextManager.Current.CurrentProjectId);
            }

            return new UrlCreator(PageId, Url, pc);
        }

        public UrlCreator UrlCreator(VariableGroupLinkDataSet.VariableGroupRow variableGroup)
        {
            return UrlCreator(variableGroup.VariableGroupIdentity, (VariableGroupCategory) variableGroup.CategoryId);
        }

        public UrlCreator UrlCreator(int variableGroupIdentity, VariableGroupCategory category)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("BinaryResourceType", BinaryResourceType.VariableGroupCsv);
            pc.Add("VariableGroupIdentity", variableGroupIdentity);
            pc.Add("VariableGroupCategory", category);
            pc.Add("ExportAll", false);

            return new UrlCreator(PageId, Url, pc);
        }
    }
}
