/*
 * Builds an XML export of one portal (its settings, its pages and its email templates) and writes
 * it to a stream the caller supplies. Export creates the root node and then the portal element,
 * and the pages and email templates are hung under that element. Pages are loaded once as a list
 * to build an id-to-name map, so each page's parent is written as a name rather than a database
 * id. Each page is then fetched again by id for its full data, including the template body written
 * as CDATA. Nothing reaches the stream until the whole document is built and saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalExporter
    {
        /// <summary>
        /// Id of the portal whose settings, pages and templates every query in this class reads;
        /// fixed at construction.
        /// </summary>
        private readonly int _portalId;
        /// <summary>
        /// Both services are resolved once, when the exporter is created, and reused by every
        /// method.
        /// </summary>
        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
        private readonly IPortalServices _portalServices = ServiceLocator<IPortalServices>.Instance;
        public PortalExporter(int portalId)
        {
            _portalId = portalId;
        }

        public void Export(Stream stream)
        {
            var document = new XmlDocument();
            var cymeVikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.Portal);

            // The portal element must exist first, because pages and email templates are attached
            // to it as children.
            var node = CreatePortalNode(cymeVikNode, document);
            CreatePagesNode(node, document);

            AddEmailTemplatesNode(node, document);

            // Saving happens only after every node is built, so an exception thrown earlier (for
            // example from GetParentName) leaves the stream unwritten.
            document.Save(stream);
            // The stream is rewound so the caller can read the export from the start, which
            // requires a seekable stream: Seek throws NotSupportedException otherwise.
            stream.Seek(0, SeekOrigin.Begin);
        }

        private XmlElement CreatePortalNode(XmlElement cymeVikNode, XmlDocument document)
        {
            // The "portals" wrapper gets exactly one "portal" child here; PortalImporter accepts
            // either a "portal" or a "portals" element under the root.
            XmlElement portalsNode = XmlUtils.CreateElement(document, cymeVikNode, "portals");
            XmlElement portalNode = XmlUtils.CreateElement(document, portalsNode, "portal");

            Business.Portals.Portal portal = _portalServices.Get(_portalId, false, null);

            portalNode.SetAttribute("name", portal.Name);
            // Booleans go through GetTextForBoolean, so their text form is whatever that helper
            // defines, not bool.ToString().
            portalNode.SetAttribute("default", ImportExportUtils.GetTextForBoolean(portal.IsDefault));
            portalNode.SetAttribute("description", portal.Description);
            portalNode.SetAttribute("fqdn", portal.Fqdn);
            portalNode.SetAttribute("code", portal.Code);
            // Enum values are written by member name through ToString(), or as a number if the
            // value is not a defined member.
            portalNode.SetAttribute("preferredUrlType", portal.PreferredUrlType.ToString());
            portalNode.SetAttribute("userType", portal.UserType.ToString());
            portalNode.SetAttribute("allowAnonymousDataEntry", ImportExportUtils.GetTextForBoolean(portal.AllowAnonymousDataEntry));
            portalNode.SetAttribute("allowRegistration", ImportExportUtils.GetTextForBoolean(portal.AllowRegistration));
            portalNode.SetAttribute("sendEncounterDueNotifications", ImportExportUtils.GetTextForBoolean(portal.SendEncounterDueNotifications));
            portalNode.SetAttribute("enableSubjectPortal", ImportExportUtils.GetTextForBoolean(portal.EnableSubjectPortal));
            portalNode.SetAttribute("subjectPortalPath", portal.SubjectPortalPath);
            portalNode.SetAttribute("bootstrapThemeUrl", portal.BootstrapThemeUrl);

            return portalNode;
        }

        private void CreatePagesNode(XmlElement portalNode, XmlDocument document)
        {
            XmlElement pagesNode = XmlUtils.CreateElement(document, portalNode, "pages");

            var pages = _portalPageServices.GetList(_portalId, true, false);
            // The full map is built before any page is written, so a child page listed before its
            // parent still resolves the parent's name.
            IDictionary<int, string> pageIdToNameMapping = CreatePageIdToNameMapping(pages);

            foreach (IEntity page in pages)
            {
                // Only the id is taken from the list entry. CreatePageNode fetches the page again,
                // so there is one extra lookup per page.
                CreatePageNode(page.EntityId, pageIdToNameMapping, pagesNode, document);
            }
        }

        private void CreatePageNode(int pageId, IDictionary<int, string> idToNameMapping, XmlElement pagesNode, XmlDocument document)
        {
            var page = _portalPageServices.Get(pageId, false, true, null);

            XmlElement pageNode = XmlUtils.CreateElement(document, pagesNode, "page");
            pageNode.SetAttribute("name", page.Name);
            pageNode.SetAttribute("code", page.Code);
            pageNode.SetAttribute("path", page.Path);
            pageNode.SetAttribute("description", page.Description);
            pageNode.SetAttribute("pageType", page.PageType.ToString());
            // The parent is stored by name rather than id, since ids differ between systems; the
            // value is null for a page with no parent.
            pageNode.SetAttribute("parent", GetParentName(page.ParentPortalPageId, idToNameMapping));
            pageNode.SetAttribute("title", page.Title);

            // The template is escaped first, because a literal "]]>" would end the CDATA section
            // early.
            XmlUtils.AddAsCData(document, pageNode, EncodeCdata(page.Template));
        }

        private void AddEmailTemplatesNode(XmlElement portalNode, XmlDocument document)
        {
            var node = XmlUtils.CreateElement(document, portalNode, "emailTemplates");
            var emailTemplateServices = ServiceLocator<IEmailTemplateServices>.Instance;

            var portalTemplates = emailTemplateServices.GetPortalTemplates(_portalId);

            foreach (EmailTemplate template in portalTemplates)
            {
                // The body becomes the element's CDATA content, and the remaining template
                // properties are written as attributes.
                var emailNode = XmlUtils.CreateElementAndAddCData(document, node, "emailTemplate", template.Body);

                emailNode.SetAttribute("name", template.Name);
                // The template type is written as text through IdConverter rather than through
                // enum ToString().
                emailNode.SetAttribute("type", IdConverter.GetEmailTemplateTypeText(template.EmailTemplateType));
                emailNode.SetAttribute("from", template.From);
                emailNode.SetAttribute("subject", template.Subject);
            }
        }

        private static IDictionary<int, string> CreatePageIdToNameMapping(IList<PortalPageHierarchicalEntity> pages)
        {
            IDictionary<int, string> mapping = new Dictionary<int, string>();

            foreach (IEntity page in pages)
            {
                // Dictionary.Add throws ArgumentException if two list entries share an EntityId.
                mapping.Add(page.EntityId, page.Name);
            }

            return mapping;
        }

        /// <summary>
        /// A CDATA section ends at the first "]]&gt;", so each occurrence is rewritten. For
        /// example, "a]]&gt;b" becomes "a]]&amp;gt;b".
        /// </summary>
        private static string EncodeCdata(string data)
        {
            // Fast path: when there is no terminator, the original string is returned without
            // building a new one.
            if (!data.Contains("]]>"))
            {
                return data;
            }

            return data.Replace("]]>", "]]&gt;");
        }

        /// <summary>
        /// Resolution order: no parent id gives null; an id found in the map gives the mapped name;
        /// otherwise the parent is fetched directly. For example, parent 7 missing from the list is
        /// looked up by id, and only if that lookup returns null does the export throw.
        /// </summary>
        private string GetParentName(int? parentPageId, IDictionary<int, string> mapping)
        {
            if (!parentPageId.HasValue)
            {
                return null;
            }

            string name;
            if (mapping.TryGetValue(parentPageId.Value, out name))
            {
                return name;
            }

            var parentPage = _portalPageServices.Get(parentPageId.Value, false, true, null);

            if (parentPage != null)
            {
                return parentPage.Name;
            }

            // A plain Exception aborts the whole export, and because Save has not run yet, the
            // stream is left untouched.
            throw new Exception("Exported PortalPage with an unknown ParentPageId: " + parentPageId.Value);
        }
    }
}
