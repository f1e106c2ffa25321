/*
 * Rebuilds a Site from a Location element and from the LocationExt in the same AdminData that
 * carries the same OID, the pair CdiscSiteExporter writes. The user and customer ids come from the
 * caller, and no site id is taken from the file.
 */
using System.Xml;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscSiteImporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscSiteImporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (1)

        public Site CreateSite(int userId, int customerId, XmlElement adminData, XmlElement location)
        {
            Site site = new Site(userId, customerId);
            site.SiteName = GetNodeAttributeString(location, "Name");

            string locationOID = GetNodeAttributeString(location, "OID");
            string locationExtXPath = string.Format("{0}[@OID='{1}']", "LocationExt", locationOID);
            // Only the name comes from the Location; the code, description and address come from
            // the extension alone.
            XmlElement locationExt = (XmlElement)adminData.SelectSingleNode(locationExtXPath);
            site.SiteCode = GetNodeAttributeString(locationExt, "Code");
            site.Description = GetNodeAttributeString(locationExt, "Description");
            site.Address = GetNodeAttributeString(locationExt, "Address");

            return site;
        }

        #endregion Methods
    }
}
