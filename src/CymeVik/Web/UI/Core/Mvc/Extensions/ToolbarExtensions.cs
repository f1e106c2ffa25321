/*
 * Builds toolbar controls as image links whose caption, tooltip and 16-pixel icon are read from
 * toolbar resources keyed by a resource name. Back and Cancel go to the Referer URL, falling back
 * to a caller-supplied default. The save buttons call client-side stx.app functions.
 * ProjectsDropDown lists the projects that the current principal's security context allows for the
 * given roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Linq.Expressions;
using System.Web.Routing;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Applications;
using CymeVik.Core.Caches;
using CymeVik.Core.Data;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Navigation;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Business.Config;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{ 
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace

    public static class ToolbarExtensions
    {
        /// <summary>
        /// Links straight to the previous page; with no Referer, defaultUrl is used, which is empty
        /// unless given.
        /// </summary>
        public static MvcHtmlString Back(this HtmlHelper htmlHelper, string defaultUrl = "")
        {
            //default url is used when the referring url is a different applicaiton in edc and we use this form.
            var referringUrl = GetPreviousPageUrl(htmlHelper, defaultUrl);
            return ToolbarButton(htmlHelper, "Back", referringUrl); 
        }

        public static MvcHtmlString CancelButton(this HtmlHelper htmlHelper, string defaultUrl = "")
        {
            //default url is used when the referring url is a different applicaiton in edc and we use this form.
            var referringUrl = GetPreviousPageUrl(htmlHelper, defaultUrl);

            // The href is a javascript: URL, which the browser percent-decodes before running, so
            // each literal % is written as %25 to keep the URL intact, e.g. "a%20b" reaches
            // cancelForm unchanged.
            string href = "javascript: stx.app.cancelForm(true, '" + HttpUtility.JavaScriptStringEncode(referringUrl).Replace("%", "%25") + "');";
            return ToolbarButton(htmlHelper, "Cancel", href);
        }

        /// <summary>
        /// Project ids come from the permissions of all given roles together, and options follow
        /// the name order from GetProjectValuesByRole.
        /// </summary>
        public static MvcHtmlString ProjectsDropDown(this HtmlHelper htmlHelper, string name, Int32? projectId, Object htmlAttributes = null, params UserRole[] roles)
        {
            var projects = GetProjectValuesByRole(roles);
            List<SelectListItem> projectList = new List<SelectListItem>();

            foreach (var project in projects)
            {
                var selectListItem = new SelectListItem();
                selectListItem.Value = project.ProjectId.ToString();

                // With parameter encryption on, the option value is the encrypted ProjectId form
                // rather than the plain number.
                if (ApplicationContext.CymeVikSettings.EncryptParameters)
                    selectListItem.Value = EncryptionUtils.EncryptModelParameter("ProjectId", selectListItem.Value);

                selectListItem.Text = project.Name;

                // A null projectId matches no option, so the "All" entry stays selected.
                selectListItem.Selected = project.ProjectId == projectId;

                projectList.Add(selectListItem);
            }

            var routeValueDictionary = new CymeVikRouteValueDictionary(htmlAttributes);
            // "All" is added as the option label ahead of the project entries.
            return htmlHelper.DropDownList(name, projectList, "All", routeValueDictionary);
        }

        public static MvcHtmlString SaveAndContinueButton(this HtmlHelper htmlHelper)
        {
            var href = "javascript: stx.app.saveForm(true);";
            return ToolbarButton(htmlHelper, "SaveAndContinue", href);
        }

        public static MvcHtmlString SaveAndReturnButton(this HtmlHelper htmlHelper)
        {
            var href = "javascript: stx.app.saveForm(false);";
            return ToolbarButton(htmlHelper, "SaveAndReturn", href);
        }

        /// <summary>
        /// Renders the three buttons in this fixed order: save and return, cancel, save and
        /// continue.
        /// </summary>
        public static MvcHtmlString SaveCancelToolbar(this HtmlHelper htmlHelper)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(SaveAndReturnButton(htmlHelper));
            sb.Append(CancelButton(htmlHelper));
            sb.Append(SaveAndContinueButton(htmlHelper));
            return new MvcHtmlString(sb.ToString());
        }

        /// <summary>
        /// Every toolbar button is built here; the other overloads and the save, back and cancel
        /// buttons route through it.
        /// </summary>
        public static MvcHtmlString ToolbarButton(this HtmlHelper htmlHelper, string resourceName, string href, string confirmation = null, object htmlAttributes = null)
        {

            var text = ResourceAccessors.Toolbar.GetText(resourceName);
            var toolTip = ResourceAccessors.Toolbar.GetToolTip(resourceName, true);

            // An empty tooltip falls back to the resource description.
            if (String.IsNullOrEmpty(toolTip))
                toolTip = ResourceAccessors.Toolbar.GetDescription(resourceName, true);

            var imageResolution = ImageResolution.R16;

            var imagePath = ResourceAccessors.Toolbar.GetIconImagePath(resourceName, imageResolution);

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);
            // The tooltip becomes the link's title attribute.
            dict.SetValue("title", toolTip);

            // HandleAccessKey processes the caption before the image link is built.
            return htmlHelper.ImageLinkWithDictionary(imagePath, HtmlUtils.HandleAccessKey(text), href, confirmation, dict);
        }

        /// <summary>
        /// Resolves the URL once through the creator, then builds the same button as the string
        /// overload.
        /// </summary>
        public static MvcHtmlString ToolbarButton(this HtmlHelper htmlHelper, string resourceName, UrlCreator urlCreator, string confirmation = null, object htmlAttributes = null)
        {
            return htmlHelper.ToolbarButton(resourceName, urlCreator.Create(), confirmation, htmlAttributes);
        }
       
        public static MvcHtmlString ToolbarButtonWithImageresourceName(this HtmlHelper htmlHelper, String text, string imageresourceName, UrlCreator urlCreator, string confirmation = null, object htmlAttributes = null)
        {
            return htmlHelper.ToolbarButtonWithImageresourceName(text, imageresourceName, urlCreator.Create(), confirmation, htmlAttributes);
        }

        /// <summary>
        /// The caption is used as given and the icon comes from image resources, so unlike
        /// ToolbarButton no tooltip or title is set.
        /// </summary>
        public static MvcHtmlString ToolbarButtonWithImageresourceName(this HtmlHelper htmlHelper, String text, string imageresourceName, string href, string confirmation = null, object htmlAttributes = null)
        {
            var imagePath = ResourceAccessors.Image.GetImageUrl(imageresourceName, ImageResolution.R16);

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);

            return htmlHelper.ImageLinkWithDictionary(imagePath, HtmlUtils.HandleAccessKey(text), href, confirmation, dict);
        }

        /// <summary>
        /// Shows icon and caption as plain content, not as a link.
        /// </summary>
        public static MvcHtmlString ToolbarLabel(this HtmlHelper htmlHelper, string resourceName, object htmlAttributes = null)
        {
            var text = ResourceAccessors.Toolbar.GetText(resourceName);
            var toolTip = ResourceAccessors.Toolbar.GetToolTip(resourceName, false);

            if (string.IsNullOrEmpty(toolTip))
                toolTip = ResourceAccessors.Toolbar.GetDescription(resourceName, false);

            var imageResolution = ImageResolution.R16;

            var imagePath = ResourceAccessors.Toolbar.GetIconImagePath(resourceName, imageResolution);

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);
            dict.SetValue("title", toolTip);

            // The caption text is appended directly after the image markup.
            return new MvcHtmlString(htmlHelper.Image(imagePath, imageResolution, htmlAttributes: htmlAttributes)?.ToString() + text);
        }

        /// <summary>
        /// Returns the full Referer URL as a string, or defaultUrl when the header is absent.
        /// </summary>
        private static string GetPreviousPageUrl(HtmlHelper htmlHelper, string defaultUrl)
        {
            //default url is used when the referring url is a different applicaiton in edc and we use this form.
            var uri = htmlHelper.ViewContext.RequestContext.HttpContext.Request.UrlReferrer;
            return uri == null ? defaultUrl : uri.ToString();
        }

        /// <summary>
        /// Reads the current principal and its session, so it runs only within a request.
        /// </summary>
        private static IEnumerable<ProjectValue> GetProjectValuesByRole(params UserRole[] roles)
        {
            var principal = CymeVikPrincipal.Current;

            var userPermissions = roles.SelectMany(r => r.Permissions).ToArray();

            // Permissions from all roles are flattened into one array, the allowed project ids for
            // the session's customer are mapped to cached project values, and these are sorted by
            // name, ignoring case, in the current culture.
            return CymeVik.Core.Caches.ProjectValueCache.GetValueList(principal.SecurityContext.GetProjectIds(principal.Session.CustomerId, userPermissions)).OrderBy(p => p.ProjectName, StringComparer.CurrentCultureIgnoreCase);
        }

    }
}
