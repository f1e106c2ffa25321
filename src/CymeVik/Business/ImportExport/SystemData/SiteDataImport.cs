/*
 * Reads sites from the "sites/site" elements of an import XML and makes sure each one exists for
 * the customer in the options. Sites are matched by code only, and an existing site is left as it
 * is. A missing site is created from the element's name, address and description, or, when
 * creating is turned off, reported as a SiteDoesNotExist entry in Errors. Ids of created sites are
 * kept so a caller can remove them again with DeleteSitesAdded.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.SystemData
{
    public class SiteDataImport
    {
        private readonly ProjectImportOptions _options;

      
        /// <summary>
        /// Collects one message per missing site; Import never throws for these, so callers must
        /// inspect Errors afterwards.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        public List<ValidationMessage> Errors { get { return _errors; } }

        /// <summary>
        /// Ids of sites created by this instance, in creation order; only DeleteSitesAdded reads
        /// them.
        /// </summary>
        private readonly List<int> _sitesAdded = new List<int>();

        public SiteDataImport(ProjectImportOptions options)
        {
            _options = options;

        }



        /// <summary>
        /// Deletes every site this instance created, under the options' customer id; the list is
        /// not cleared, so a second call repeats the same deletes.
        /// </summary>
        public void DeleteSitesAdded()
        {
            foreach (var siteId in _sitesAdded)
            {
                ServiceLocator<ISiteServices>.Instance.Delete(_options.CustomerId, siteId);
            }
        }
      

        public void Import(XmlElement parentNode)
        {
            XmlNodeList nodes = parentNode.SelectNodes("sites/site");

            if (nodes == null)
            {
                return;
            }

            foreach (XmlNode node in nodes)
            {
                ImportSite(node);
            }
        }

		private void ImportSite(XmlNode siteNode)
		{
			var siteCode = XmlUtils.GetAttribute(siteNode, "code");
			var siteName = XmlUtils.GetAttribute(siteNode, "name");

            // A site with the same code already present wins: its name, address and description
            // are neither compared nor updated, and nothing is recorded.
            var site = ServiceLocator<ISiteServices>.Instance.GetByCode(_options.CustomerId, siteCode);
            if (site != null)
            {
                return;
            }

            if (_options.CreateSitesThatDoNotExist)
            {
                InsertNewSite(siteNode, siteName, siteCode);
            }
            else
            {
                ValidationMessage error = new ValidationMessage("SiteDoesNotExist", siteCode, siteName);
                _errors.Add(error);
            }
        }

        private void InsertNewSite(XmlNode siteNode, string name, string code)
        {
            var site = new Site();
            site.CustomerId = _options.CustomerId;
            site.SiteCode = code;
            site.SiteName = name;
            site.Address = XmlUtils.GetInnerText(siteNode, "address");
            site.Description = XmlUtils.GetInnerText(siteNode, "description");
            // Update is what inserts the new site; SiteId is read from this object after the call,
            // so the recorded id is whatever the service left on it.
            ServiceLocator<ISiteServices>.Instance.Update(_options.UserId, site);

            _sitesAdded.Add(site.SiteId);
        }
    }
}
