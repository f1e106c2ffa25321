/*
 * Writes a project's sites into an XML document as a "sites" element holding one "site" child per
 * site assigned to the project. Each child carries code and name as attributes and description and
 * address as CDATA child elements. `SiteDataImport` reads the same "sites/site" shape.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.SystemData
{
    public class SiteDataExport
    {
        private readonly int _projectId;

        public SiteDataExport(int projectId)
        {
            this._projectId = projectId;
        }

        /// <summary>
        /// Static so it can write any `Site` into any parent element, independent of the project
        /// held by an instance.
        /// </summary>
        public static void AddSite(XmlDocument document, XmlElement groupNode, Site site)
        {
            var siteNode = XmlUtils.CreateNewElement(document, groupNode, "site");
            siteNode.SetAttribute("code", site.SiteCode);
            siteNode.SetAttribute("name", site.SiteName);
            XmlUtils.CreateElementAndAddCData(document, siteNode, "description", site.Description);
            XmlUtils.CreateElementAndAddCData(document, siteNode, "address", site.Address);
        }

        /// <summary>
        /// Fetches the project's site ids, then loads and writes each site in that order. The
        /// "sites" element is created even when the project has no sites.
        /// </summary>
        public void ExportData(XmlDocument document, XmlElement parentNode)
        {
            var sitesNode = XmlUtils.CreateNewElement(document, parentNode, "sites");

            // Get all sites currently assigned to this project.
            IList<int> siteIds = SiteManager.GetSiteIdsForProject(_projectId);

            foreach (var siteId in siteIds)
            {
                AddSiteNode(siteId, document, sitesNode);
            }
        }

        private void AddSiteNode(int siteId, XmlDocument document, XmlElement groupNode)
        {
            var site = ServiceLocator<ISiteServices>.Instance.Get(siteId);
            AddSite(document, groupNode, site);
        }
    }
}
