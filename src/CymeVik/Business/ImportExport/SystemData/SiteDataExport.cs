/*
 * Writes a project's sites into an XML document. ExportData adds one "sites" element under the
 * given parent and asks the site service for the project's site ids. It then loads each site by id
 * and appends one "site" child per site through AddSite. Each site element holds code and name as
 * attributes and description and address as CDATA child elements, which is the layout
 * SiteDataImport reads back.
 */
using System.Xml;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.SystemData
{
    public class SiteDataExport
    {
        private readonly int _projectId;

        public SiteDataExport(int projectId)
        {
            _projectId = projectId;
        }

        /// <summary>
        /// Static and stateless, so other exporters can add a single site element under any group
        /// node without a project id.
        /// </summary>
        public static void AddSite(XmlDocument document, XmlElement groupNode, Site site)
        {
            XmlElement childNode = XmlUtils.CreateElement(document, groupNode, "site");

            childNode.SetAttribute("code", site.SiteCode);
            childNode.SetAttribute("name", site.SiteName);
            XmlUtils.CreateElementAndAddCData(document, childNode, "description", site.Description);
            XmlUtils.CreateElementAndAddCData(document, childNode, "address", site.Address);
        }

        public void ExportData(XmlDocument document, XmlElement parentNode)
        {
            XmlElement groupNode = XmlUtils.CreateElement(document, parentNode, "sites");

            // The null second argument goes to the service unchanged, and the output elements
            // follow whatever order the service returns the ids in.
            foreach (int siteId in ServiceLocator<ISiteServices>.Instance.GetProjectSiteIds(_projectId, null))
            {
                AddSiteNode(siteId, document, groupNode);
            }
        }

        private void AddSiteNode(int siteId, XmlDocument document, XmlElement groupNode)
        {
            var site = ServiceLocator<ISiteServices>.Instance.Get(siteId);
            AddSite(document, groupNode, site);
        }
    }
}
