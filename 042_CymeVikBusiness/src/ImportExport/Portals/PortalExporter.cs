/*
 * Writes one portal to a caller's stream as XML: a portal element with its settings as attributes,
 * then a pages list and an email templates list beneath it. Export creates the root node through
 * ImportExportUtils and then fills the portal, pages and email templates in that order, each
 * appended under the portal element. Pages are read twice. First a hierarchical list builds an
 * id-to-name map, then each page is loaded in full, so a page's parent can be written by name
 * instead of by id. After saving, the stream is rewound to position 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Portals
{
	public class PortalExporter
	{
		/// <summary>
		/// The portal whose settings, pages and email templates are exported; it is fixed when the
		/// exporter is built.
		/// </summary>
		private readonly int _portalId;
		private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
		private readonly IPortalServices _portalServices = ServiceLocator<IPortalServices>.Instance;

		public PortalExporter(int portalId)
		{
			_portalId = portalId;
		}

		/// <summary>
		/// The stream must be writable and seekable, because Seek is called after Save; on return
		/// the document has been written and the position is back at 0.
		/// </summary>
		public void Export(Stream stream)
		{
			var document = new XmlDocument();
			XmlElement cymeVikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.Portal);

			XmlElement portalNode = CreatePortalNode(cymeVikNode, document);

			CreatePagesNode(portalNode, document);

			AddEmailTemplatesNode(portalNode, document);

			document.Save(stream);
			// Rewinding lets the caller read the document it was just given without seeking first.
			stream.Seek(0, SeekOrigin.Begin);
		}

		private XmlElement CreatePortalNode(XmlElement cymeVikNode, XmlDocument document)
		{
			XmlElement portalsNode = XmlUtils.CreateNewElement(document, cymeVikNode, "portals");
			XmlElement portalNode = XmlUtils.CreateNewElement(document, portalsNode, "portal");
			Portal portal = _portalServices.Get(_portalId, false);
			portalNode.SetAttribute("name", portal.Name);
			portalNode.SetAttribute("default", ImportExportUtils.GetTextForBoolean(portal.IsDefault));
			portalNode.SetAttribute("description", portal.Description);
			portalNode.SetAttribute("fqdn", portal.Fqdn);
			portalNode.SetAttribute("code", portal.Code);
			// Enums are written by name through ToString, not as numbers; booleans go through
			// GetTextForBoolean.
			portalNode.SetAttribute("preferredUrlType", portal.PreferredUrlType.ToString());
			portalNode.SetAttribute("userType", portal.UserType.ToString());
			portalNode.SetAttribute("allowAnonymousDataEntry", ImportExportUtils.GetTextForBoolean(portal.AllowAnonymousDataEntry));
			portalNode.SetAttribute("allowRegistration", ImportExportUtils.GetTextForBoolean(portal.AllowRegistration));
			portalNode.SetAttribute("sendEncounterDueNotifications", ImportExportUtils.GetTextForBoolean(portal.SendEncounterDueNotifications));

			return portalNode;
		}

		private void CreatePagesNode(XmlElement portalNode, XmlDocument document)
		{
			XmlElement pagesNode = XmlUtils.CreateNewElement(document, portalNode, "pages");
			List<PortalPageHierarchicalEntity> pages = _portalPageServices.GetList(_portalId, true, false);

			// The map is built before any page node, so a parent's name can be found even when the
			// parent comes later in the list.
			IDictionary<int, string> idToNameMapping = CreatePageIdToNameMapping(pages);

			foreach (IEntity page in pages)
			{
				// Only the id is taken from the hierarchical entity; CreatePageNode reloads each
				// page to reach fields such as Path and Template.
				CreatePageNode(page.EntityId, idToNameMapping, pagesNode, document);
			}
		}

		private void CreatePageNode(int pageId, IDictionary<int, string> idToNameMapping, XmlElement pagesNode, XmlDocument document)
		{
			PortalPage page = _portalPageServices.Get(pageId, false, true);

			XmlElement pageNode = XmlUtils.CreateNewElement(document, pagesNode, "page");
			pageNode.SetAttribute("name", page.Name);
			pageNode.SetAttribute("code", page.Code);
			pageNode.SetAttribute("path", page.Path);
			pageNode.SetAttribute("description", page.Description);
			pageNode.SetAttribute("pageType", page.PageType.ToString());
			pageNode.SetAttribute("allowUnverifiedUsers", ImportExportUtils.GetTextForBoolean(page.AllowUnverifiedUsers));
			pageNode.SetAttribute("authentication", page.Authentication.ToString());
			// For a root page GetParentName returns null; otherwise the parent's name stands in
			// for its id.
			pageNode.SetAttribute("parent", GetParentName(page.ParentPortalPageId, idToNameMapping));
			pageNode.SetAttribute("title", page.Title);

			// The template goes into a CDATA section after any "]]>" in it is escaped, because
			// that sequence would otherwise close the section early.
			XmlUtils.AddAsCData(document, pageNode, EncodeCdata(page.Template));
		}

		private void AddEmailTemplatesNode(XmlElement portalNode, XmlDocument document)
		{
			XmlElement emailTemplatesNode = XmlUtils.CreateNewElement(document, portalNode, "emailTemplates");

			IList<EmailTemplate> templates = ServiceLocator<IEmailTemplateServices>.Instance.GetPortalTemplates(_portalId);
			foreach (var template in templates)
			{
				XmlElement emailTemplateNode = XmlUtils.CreateElementAndAddCData(document, emailTemplatesNode, "emailTemplate", template.Body);
				emailTemplateNode.SetAttribute("name", template.Name);
				// The template type is written as text through IdConverter, not as its enum value.
				emailTemplateNode.SetAttribute("type", IdConverter.GetEmailTemplateTypeText(template.EmailTemplateType));
				emailTemplateNode.SetAttribute("from", template.From);
				emailTemplateNode.SetAttribute("subject", template.Subject);
			}
		}

		private static IDictionary<int, string> CreatePageIdToNameMapping(IList<PortalPageHierarchicalEntity> pages)
		{
			IDictionary<int, string> mapping = new Dictionary<int, string>();

			foreach (var page in pages)
			{
				// Add throws ArgumentException if two pages share an EntityId, which aborts the
				// export. Duplicate names are accepted, since only keys must be unique.
				mapping.Add(page.EntityId, page.Name);
			}

			return mapping;
		}

		/// <summary>
		/// Example: "a]]&gt;b" becomes "a]]&amp;gt;b", and text without the sequence is returned
		/// unchanged. Data must not be null, because Contains is called on it.
		/// </summary>
		private static string EncodeCdata(string data)
		{
			return data.Contains("]]>") ?  data.Replace("]]>", "]]&gt;") : data;
		}

		/// <summary>
		/// Resolves the parent in three steps. No id gives null. Next the exported pages are
		/// searched through the map, and last a parent outside that list is fetched directly. If
		/// all three fail it throws, which stops the whole export.
		/// </summary>
		private string GetParentName(int? parentPageId, IDictionary<int, string> mapping)
		{
			if (!parentPageId.HasValue)
			{
				return null;
			}

			string result;

			if (mapping.TryGetValue(parentPageId.Value, out result))
				return result;

			PortalPage parentPage = _portalPageServices.Get(parentPageId.Value, false, true);
			if (parentPage != null)
				return parentPage.Name;

			throw new Exception("Exported PortalPage with an unknown ParentPageId: " + parentPageId.Value);
		}
	}
}
