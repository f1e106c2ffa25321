/*
 * Writes a site into the ODM AdminData as a Location, tied by a MetaDataVersionRef to the study
 * and metadata version OIDs the caller passes. Beside it goes a LocationExt holding the code,
 * description and address. Both elements carry the OID built from the site id, which is how
 * CdiscSiteImporter pairs them.
 */
using System;
using System.Xml;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscSiteExporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscSiteExporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (2)

        public void CreateLocation(string studyOID, string metaDataVersionOID, DateTime effectiveDate, Site site, XmlElement adminData)
        {
            XmlElement location = CreateElement(adminData, "Location");
            SetAttribute(location, "OID", GetOID(CdiscOIDType.Location, site.SiteId));
            SetAttribute(location, "Name", site.SiteName);

            XmlElement metaDataVersionRef = CreateElement(location, "MetaDataVersionRef");
            SetAttribute(metaDataVersionRef, "StudyOID", studyOID);
            SetAttribute(metaDataVersionRef, "MetaDataVersionOID", metaDataVersionOID);
            // The effective date is formatted with no time-zone part, so the DateTime's kind is
            // not recorded in the file.
            SetAttribute(metaDataVersionRef, "EffectiveDate", effectiveDate.ToString("yyyy-MM-ddTHH:mm:ss"));

            CreateLocationExt(site, adminData);
        }

        private void CreateLocationExt(Site site, XmlElement adminData)
        {
            // LocationExt goes under adminData beside the Location, not inside it, and the
            // importer looks it up there by OID.
            XmlElement locationExt = CreateElement(adminData, "LocationExt");
            SetAttribute(locationExt, "OID", GetOID(CdiscOIDType.Location, site.SiteId));
            SetAttribute(locationExt, "Code", site.SiteCode);
            SetAttribute(locationExt, "Description", site.Description);
            SetAttribute(locationExt, "Address", site.Address);
        }

        #endregion Methods
    }
}
