/*
 * Recreates sites from the "sites/site" XML shape that `SiteDataExport` writes, matching each
 * entry to an existing site by code within the options' customer. Existing sites are left
 * untouched. A missing site is created only when the options allow it; otherwise a
 * "SiteDoesNotExist" error is collected in `Errors`. The ids of created sites are kept so
 * `DeleteSitesAdded` can remove them afterwards.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.SystemData
{
    public class SiteDataImport
    {
        private readonly ProjectImportOptions _options;
        public List<ValidationMessage> Errors { get { return _errors; } }
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        private readonly List<int> _sitesAdded = new List<int>();

        public SiteDataImport(ProjectImportOptions options)
        {
            this._options = options;
        }

        /// <summary>
        /// Allow us to delete any sites we inserted (into the Sites table).
        /// </summary>
        public void DeleteSitesAdded()
        {
            // Removes only sites created by this instance's `ImportSite` calls; sites that already
            // existed are never deleted.
            foreach (var siteId in _sitesAdded)
            {
                ServiceLocator<ISiteServices>.Instance.Delete(_options.CustomerId,siteId);
            }
        }

        /// <summary>
        /// Attempt to create each site in the system that does not exist.
        /// </summary>
        public void Import(XmlElement parentNode)
        {
            // The path is relative to `parentNode`, so it expects a "sites" child directly under
            // it.
            XmlNodeList siteNodes = parentNode.SelectNodes("sites/site");

            if (siteNodes == null)
                return;
            
            foreach (XmlNode siteNode in siteNodes)
            {
                ImportSite(siteNode);
            }
        }

        private void ImportSite(XmlNode siteNode)
        {
            var code = XmlUtils.GetAttribute(siteNode, "code");
            var name = XmlUtils.GetAttribute(siteNode, "name");

            // Sites are matched by code alone. An existing site with a different name, address or
            // description is kept as it is and reports no error.
            var existingSite = ServiceLocator<ISiteServices>.Instance.GetByCode(_options.CustomerId, code);

            // If null then a site with that code is not in the system.
            if (existingSite == null)
            {
                if (_options.CreateSitesThatDoNotExist)
                {
                    InsertNewSite(siteNode, name, code);
                }
                else
                {
                    //report an error
                    var message = new ValidationMessage("SiteDoesNotExist", code, name);
                    _errors.Add(message);
                }
            }
        }

        /// <summary>
        /// Copies code, name, address and description onto a new site for the options' customer and
        /// saves it through `Update`. The id recorded is the `SiteId` the site holds after the
        /// save.
        /// </summary>
        private void InsertNewSite(XmlNode siteNode, string name, string code)
        {
            var site = new Site();
            site.CustomerId = _options.CustomerId;
            site.SiteCode = code;
            site.SiteName = name;
            site.Address = XmlUtils.GetInnerText(siteNode, "address");
            site.Description = XmlUtils.GetInnerText(siteNode, "description");
            ServiceLocator<ISiteServices>.Instance.Update(_options.UserId, site);
            _sitesAdded.Add(site.SiteId);
        }
    }
}
