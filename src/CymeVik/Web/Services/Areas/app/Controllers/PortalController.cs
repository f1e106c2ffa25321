/*
 * MVC controller for administering a project's portals and their pages. GET actions load a Portal
 * or PortalPage through the portal services and copy its fields into a view model. POST actions
 * copy the posted values back into business objects, call Update or Import, and show the form
 * again. Before redisplay they rebuild the site drop-down, because select list items are not part
 * of the posted form. GetPortalSiteSelectListItems lists only the project's sites that have no
 * portal, so two portals cannot be given the same site through this form. After an import, the
 * user is sent to the referrer only once GetLocalRedirectUrl has reduced it to a same-site path.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Globalization;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using CymeVik.Web.App._mvc.Models;
using CymeVik.Web.App._mvc.Models.Portals;
using CymeVik.Web.Services.Areas.app.Models.Portals;
using CymeVik.Web.Services.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Core.Mvc.Model;
using CymeVik.Web.UI.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    /// <summary>
    /// The class-level attribute applies the SystemAdministration permission to every action in
    /// this controller.
    /// </summary>
    [CymeVikAuthorize(UserPermission.SystemAdministration)]
    public class PortalController : ControllerBase
    {
        /// <summary>
        /// The services are resolved once, when the controller is built. Several actions still call
        /// ServiceLocator directly for the same or other services.
        /// </summary>
        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
        private readonly IPortalServices _portalServices = ServiceLocator<IPortalServices>.Instance;

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult DeletePage(int portalId, int portalPageId)
        {
            // Deletion goes by page id only; portalId is used only for the redirect below.
            _portalPageServices.Delete(portalPageId);

            // The redirect sends portalId in encrypted form, using the salt registered for the
            // "portalId" parameter name.
            string salt = EncryptedValueWhiteList.GetSalt("portalId");
            
            // The invariant culture turns the id into plain digits (for example 42 becomes "42")
            // before encryption, whatever the server culture is.
            return RedirectToAction("Overview", "Portal", new { portalId = EncryptionUtils.EncryptModelParameter(salt, portalId.ToString(CultureInfo.InvariantCulture)) });
        }

        public ActionResult Export(int portalId)
        {
            // The portal is loaded only to name the download; a portal named "Main" downloads as
            // "Main.xml".
            Portal portal = _portalServices.Get(portalId);
            Stream portalXml = _portalServices.Export(portalId);
            return File(portalXml, "text/xml", portal.Name + ".xml");
        }

        public ActionResult Import(int projectId)
        {
            var model = new ImportModel();
            model.ProjectId = projectId;
            // A null portal to ignore means every site that already has a portal is left out of
            // the list.
            model.SiteListItems = GetPortalSiteSelectListItems(model.ProjectId, null);
            return View(model);
        }

        public ActionResult ImportAnalyze(int portalId)
        {
            var model = new ImportAnalyzeModel();
            // This reads the portal from the web API cache rather than from _portalServices.
            model.Portal = CymeVikWebApiCache.Instance.GetPortal(portalId);
            return View(model);
        }

        [HttpPost]
        public ActionResult ImportAnalyze(ImportAnalyzeModel model)
        {
            return View(model);
        }

        [HttpPost]
        public ActionResult Import(ImportModel model)
        {
            if (ModelState.IsValid)
            {
                HttpPostedFileBase importFile = model.ImportFile;
                // Customer and user come from the current principal, not from posted data. The
                // uploaded file is passed as its stream plus its original file name.
                IList<ValidationMessage> validationMessages = _portalServices.Import(CymeVikPrincipal.Current.Session.CustomerId, CymeVikPrincipal.Current.UserId, model.ProjectId, model.SiteIdInt, model.Code, model.NewName, importFile.InputStream, importFile.FileName);
                // An empty message list means the import succeeded.
                if (validationMessages.Count == 0)
                {
                    // This goes to the referrer only if it resolves to a local path; otherwise it
                    // goes to the application root.
                    return Redirect(GetLocalRedirectUrl(model.UrlReferrer) ?? Url.Content("~/"));
                }
                // Import messages are added to ModelState so the redisplayed form shows them next
                // to the posted values.
                ModelState.AddValidationMessages(validationMessages);
            }
            model.FormAction = FormAction.Import;
            model.SiteListItems = GetPortalSiteSelectListItems(model.ProjectId, null);
            return View(model);
        }

        public ActionResult Overview(int portalId)
        {
            var model = new OverviewModel();
            Portal portal = _portalServices.Get(portalId, true);
            List<PortalPageHierarchicalEntity> pages = _portalPageServices.GetList(portalId, true);
            // Email templates are fetched through the locator here, not through a field.
            IList<EmailTemplate> templates = ServiceLocator<IEmailTemplateServices>.Instance.GetPortalTemplates(portalId);

            model.AllowAnonymousDataEntry= portal.AllowAnonymousDataEntry;
            model.AllowRegistration= portal.AllowRegistration;
            model.BrokenReferences= portal.BrokenReferences;
            model.Code= portal.Code;
            model.Description= portal.Description;
            model.Fqdn = portal.Fqdn;
            model.IsDefault = portal.IsDefault;
            model.Name= portal.Name;
            model.PortalId= portal.PortalId;
            model.PreferredUrlType= portal.PreferredUrlType;
            model.ProjectId = portal.ProjectId;
            // Templates and pages are both sorted by their Name property before display.
            model.EmailTemplates= templates.SortCollection("Name");
            model.Pages= pages.SortCollection("Name");
            model.SendEncounterDueNotifications= portal.SendEncounterDueNotifications;
            model.Site= ServiceLocator<ISiteServices>.Instance.Get(portal.SiteId);
            model.UserType= portal.UserType;
            return View(model);
        }

        public ActionResult PortalList(int projectId)
        {
            List<Portal> portals = ServiceLocator<IPortalServices>.Instance.GetList(projectId);
            return View(portals);
        }

        public ActionResult Update(int? projectId, int? portalId)
        {
            var model = new UpdateModel();
            IPortalServices portalServices = ServiceLocator<IPortalServices>.Instance;
            if (!portalId.HasValue)
            {
                // A new portal needs projectId; if it is null, .Value throws
                // InvalidOperationException.
                model.ProjectId= projectId.Value;
                Portal defaultPortal = portalServices.GetDefaultPortal(projectId.Value);
                if (defaultPortal != null)
                {
                    model.DefaultPortalName = defaultPortal.Name;
                }
            }
            else
            {
                // The second argument here is false, while Overview passes true for the same call.
                Portal portal = portalServices.Get(portalId.Value, false);

                model.AllowAnonymousDataEntry =portal.AllowAnonymousDataEntry;
                model.AllowRegistration =portal.AllowRegistration;
                model.Code= portal.Code;
                model.Description= portal.Description;
                model.Fqdn= portal.Fqdn;
                model.IsDefault= portal.IsDefault;
                model.SendEncounterDueNotifications= portal.SendEncounterDueNotifications;
                model.Name= portal.Name;
                model.PortalId= portal.PortalId;
                model.PreferredUrlType= portal.PreferredUrlType;
                model.ProjectId= portal.ProjectId;
                // RowVersion goes round trip through the form so the POST can send it back with
                // the update.
                model.RowVersion= portal.RowVersion;
                // The site id goes to the form encrypted under the "SiteId" name; the POST reads
                // it back through SiteIdInt.
                model.SiteId = ApplicationContext.CymeVikSettings.EncryptModelParameter("SiteId", portal.SiteId);
                model.UserType= portal.UserType;
                // The default portal's name is looked up only when this portal is not itself the
                // default. If the project has none, it is set to "" here, but it stays null in the
                // new-portal branch above.
                if (!model.IsDefault)
                {
                    Portal defaultPortal = portalServices.GetDefaultPortal(portal.ProjectId);
                    if (defaultPortal != null)
                    {
                        model.DefaultPortalName = defaultPortal.Name;
                    }
                    else
                    {
                        model.DefaultPortalName = "";
                    }
                }
            }
            // Passing the edited portal's id keeps its own site in the list; for a new portal it
            // is null, so only free sites appear.
            model.SiteListItems = GetPortalSiteSelectListItems(model.ProjectId, portalId);
            return View(model);
        }

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Update(UpdateModel model)
        {
            if (ShouldUpdateModel(model))
            {
                var portal = new Portal();
                portal.AllowAnonymousDataEntry = model.AllowAnonymousDataEntry;
                portal.AllowRegistration = model.AllowRegistration;
                portal.Description= model.Description;
                portal.Code = model.Code;
                portal.Fqdn = model.Fqdn;
                portal.IsDefault = model.IsDefault;
                portal.Name = model.Name;
                portal.PortalId = model.PortalId;
                portal.PreferredUrlType = model.PreferredUrlType;
                portal.ProjectId = model.ProjectId;
                portal.SendEncounterDueNotifications = model.SendEncounterDueNotifications;
                portal.SiteId = model.SiteIdInt;
                portal.UserType = model.UserType;
                // RowVersion is copied only when the form posted one.
                if (model.RowVersion != null)
                {
                    portal.RowVersion = model.RowVersion;
                }
                _portalServices.Update(portal);
                // The version written back after Update is what the next POST from this form will
                // carry.
                model.RowVersion = portal.RowVersion;
                // Clearing ModelState makes the view render the model's current values instead of
                // the posted ones.
                ModelState.Clear();
            }

            // The site id is encrypted again from SiteIdInt on every POST, whether or not the
            // update ran.
            model.SiteId = ApplicationContext.CymeVikSettings.EncryptModelParameter("SiteId", model.SiteIdInt);
            model.SiteListItems = GetPortalSiteSelectListItems(model.ProjectId, model.PortalId);
            return View(model);
        }

        public ActionResult UpdatePage(int? portalId, int? portalPageId)
        {
            var model = new UpdatePageModel();
            if (!portalPageId.HasValue)
            {
                model.Page = new PortalPage();
                // A new page needs portalId; if it is null, .Value throws.
                model.Page.PortalId = portalId.Value;
            }
            else
            {
                model.Page = _portalPageServices.Get(portalPageId.Value, false, true);
                // For an existing page, the portal id comes from the stored page, and any portalId
                // in the query is ignored.
                portalId = model.Page.PortalId;
            }
            model.ParentPageOptions = _portalPageServices.GetList(portalId.Value, false);
            return View(model);
        }

        [ValidateInput(false)]
        [HttpPost]
        public ActionResult UpdatePage(UpdatePageModel model)
        {
            if (ShouldUpdateModel(model))
            {
                var validator = new PortalPageValidator();
                // Validation runs before anything is loaded or saved; any message stops the save.
                IList<CymeVikError> messages = validator.ValidatePage(model.Page);
                if (messages.Count == 0)
                {
                    PortalPage page = model.Page;
                    if (!model.Page.IsInsert())
                    {
                        // An existing page is reloaded and only these listed fields are copied, so
                        // its PortalId and any field not listed keep their stored values.
                        page = _portalPageServices.Get(model.Page.PortalPageId, false, true);
                        page.Code= model.Page.Code;
                        page.Description= model.Page.Description;
                        page.Template = model.Page.Template;
                        page.Name= model.Page.Name;
                        page.PageType = model.Page.PageType;
                        page.ParentPortalPageId= model.Page.ParentPortalPageId;
                        page.Path= model.Page.Path;
                        page.Title= model.Page.Title;
                        // The posted RowVersion replaces the stored one, so Update checks against
                        // the version the form was built from.
                        page.RowVersion = model.Page.RowVersion;
                    }
                    _portalPageServices.Update(page);
                    model.Page = page;
                    ModelState.Clear();
                }
                else
                {
                    ModelState.AddValidationMessages(messages);
                }
            }
            // After a save, model.Page is the stored page, so its PortalId picks the options.
            model.ParentPageOptions = _portalPageServices.GetList(model.Page.PortalId, false);
            return View(model);
        }

        private string GetLocalRedirectUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            if (Url.IsLocalUrl(url))
            {
                return url;
            }
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && Request.Url != null
                && string.Equals(uri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase))
            {
                string localUrl = uri.PathAndQuery + uri.Fragment;
                if (Url.IsLocalUrl(localUrl))
                {
                    return localUrl;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds drop-down items from the project's sites without a portal, passing "SiteId" to
        /// FormUtils. A portal id given here is ignored when deciding whether a site already has a
        /// portal.
        /// </summary>
        private static IEnumerable<SelectListItem> GetPortalSiteSelectListItems(int projectId, int? portalIdToIgnore)
        {
            ISiteServices siteServices = ServiceLocator<ISiteServices>.Instance;
            IList<IEntity> projectSitesWithNoPortal = siteServices.GetProjectSitesWithNoPortal(projectId, portalIdToIgnore);
            return FormUtils.GetSelectListItems(projectSitesWithNoPortal, "SiteId");
        }
    }
}
