/*
 * Writes one site into AdminData as a Location, which references the study's MetaDataVersion with
 * an effective date, followed by a LocationExt sibling that carries the code, description and
 * address. Both share the Location.<SiteId> OID, e.g. SiteId 4 gives Location.4.
 */
using System;
using System.Xml;
using CymeVik.Business.Sites;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscSiteExporter : CdiscBase
    {
        public CdiscSiteExporter(XmlDocument document)
            : base(document)
        {
        }

        public void CreateLocation(string studyOID, string metaDataVersionOID, DateTime effectiveDate, Site site, XmlElement adminData)
        {
            XmlElement locationElement = CreateElement(adminData, "Location");
            SetAttribute(locationElement, "OID", GetOID(CdiscOIDType.Location, site.SiteId));
            SetAttribute(locationElement, "Name", site.SiteName);

            XmlElement metaDataVersionRefElement = CreateElement(locationElement, "MetaDataVersionRef");
            SetAttribute(metaDataVersionRefElement, "StudyOID", studyOID);
            SetAttribute(metaDataVersionRefElement, "MetaDataVersionOID", metaDataVersionOID);
            // The date is formatted as local time with a literal T and no zone offset, the same
            // pattern the ODM root uses for its timestamps.
            SetAttribute(metaDataVersionRefElement, "EffectiveDate", effectiveDate.ToString("yyyy-MM-ddTHH:mm:ss"));

            // LocationExt goes under adminData, next to the Location rather than inside it.
            CreateLocationExt(site, adminData);
        }

        private void CreateLocationExt(Site site, XmlElement adminData)
        {
            XmlElement locationExtElement = CreateElement(adminData, "LocationExt");
            SetAttribute(locationExtElement, "OID", GetOID(CdiscOIDType.Location, site.SiteId));
            SetAttribute(locationExtElement, "Code", site.SiteCode);
            SetAttribute(locationExtElement, "Description", site.Description);
            SetAttribute(locationExtElement, "Address", site.Address);
        }
    }
}
