/*
 * Builds toolbar HTML for views: image links whose label, tooltip and icon come from toolbar
 * resources, a project drop-down, and fixed Back, Cancel and Save buttons. Most buttons route
 * through the string-href ToolbarButton, which reads the icon resolution from
 * ContextManager.Current's session user preference. Back and Cancel target the referring page,
 * falling back to a caller-supplied URL. The Save and Cancel buttons emit javascript: hrefs that
 * call stx.app functions on the client.
 */
namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;

    using CymeVik.Business.Config;
    using CymeVik.Common.Core.Encryption;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Core.Value;
    using CymeVik.Web.UI.Navigation;
    using CymeVik.Web.UI.Utils;
    using CymeVik.Common.Core.Applications;
    using CymeVik.Common.Core.Applications.Resources;

    public static class ToolbarExtensions
    {
        /// <summary>
        /// With no Referer the button links to defaultUrl, which is an empty string unless the
        /// caller passes one.
        /// </summary>
        public static MvcHtmlString Back(this HtmlHelper htmlHelper, string defaultUrl = "")
        {
            string url = GetPreviousPageUrl(htmlHelper, defaultUrl);

            return ToolbarButton(htmlHelper, "Back", url);
        }

        public static MvcHtmlString CancelButton(this HtmlHelper htmlHelper, string defaultUrl = "")
        {
            string url = GetPreviousPageUrl(htmlHelper, defaultUrl);
            string scriptUrl = Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(url ?? string.Empty));
            string href = string.Format("javascript: stx.app.cancelForm(true, '{0}');", scriptUrl);

            return ToolbarButton(htmlHelper, "Cancel", href);
        }

        /// <summary>
        /// Builds a drop-down of the projects that the current authorization context grants for the
        /// given roles, headed by an "All" option label.
        /// </summary>
        public static MvcHtmlString ProjectsDropDown(this HtmlHelper htmlHelper, string name, int? projectId, object htmlAttributes = null, params SystemRole[] roles)
        {
            IEnumerable<ProjectValue> projects = Env.AuthorizationContext.GetProjectValuesByRole(roles);
            List<SelectListItem> items = new List<SelectListItem>();
            foreach (var project in projects)
            {
                SelectListItem item = new SelectListItem();
                item.Value = project.ProjectId.ToString();
                // When parameter encryption is on, each option value is the encrypted ProjectId,
                // so the posted value is not the plain number.
                if (ApplicationContext.CymeVikSettings.EncryptParameters)
                {
                    item.Value = EncryptionUtils.EncryptModelParameter("ProjectId", item.Value, null);
                }
                item.Text = project.Name;
                // Selection requires projectId to have a value; a null projectId selects nothing,
                // even a project whose id is 0, so "All" stays shown.
                item.Selected = project.ProjectId == projectId.GetValueOrDefault() && projectId.HasValue;
                items.Add(item);
            }

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);
            return SelectExtensions.DropDownList(htmlHelper, name, items, "All", dict);
        }

        public static MvcHtmlString SaveAndContinueButton(this HtmlHelper htmlHelper)
        {
            return ToolbarButton(htmlHelper, "SaveAndContinue", "javascript: stx.app.saveForm(true);");
        }

        public static MvcHtmlString SaveAndReturnButton(this HtmlHelper htmlHelper)
        {
            return ToolbarButton(htmlHelper, "SaveAndReturn", "javascript: stx.app.saveForm(false);");
        }

        /// <summary>
        /// Emits Save-and-return, Cancel and Save-and-continue in that order; Cancel gets no
        /// default URL, so without a Referer its target is empty.
        /// </summary>
        public static MvcHtmlString SaveCancelToolbar(this HtmlHelper htmlHelper)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(htmlHelper.SaveAndReturnButton());
            builder.Append(htmlHelper.CancelButton());
            builder.Append(htmlHelper.SaveAndContinueButton());
            return new MvcHtmlString(builder.ToString());
        }

        /// <summary>
        /// Shared renderer for resource-driven buttons: the label text comes from the toolbar
        /// resource, the tooltip from its tooltip or, when that is null or empty, its description,
        /// and the icon is sized to the user's default image resolution.
        /// </summary>
        public static MvcHtmlString ToolbarButton(this HtmlHelper htmlHelper, string resourceName, string href, string confirmation = null, object htmlAttributes = null)
        {
            string text = ResourceAccessors.Toolbar.GetText(resourceName, false);
            string toolTip = ResourceAccessors.Toolbar.GetToolTip(resourceName, true);
            if (string.IsNullOrEmpty(toolTip))
            {
                toolTip = ResourceAccessors.Toolbar.GetDescription(resourceName, true);
            }
            ImageResolution resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
            string imageUrl = ResourceAccessors.Toolbar.GetIconImagePath(resourceName, resolution, false);

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);
            // The resource tooltip becomes the title attribute alongside any caller-supplied
            // attributes.
            dict.SetValue("title", toolTip);

            // The label passes through HtmlUtils.HandleAccessKey before reaching
            // ImageLinkWithDictionary with the optional confirmation.
            return htmlHelper.ImageLinkWithDictionary(imageUrl, HtmlUtils.HandleAccessKey(text), href, confirmation, dict, false);
        }

        public static MvcHtmlString ToolbarButton(this HtmlHelper htmlHelper, string resourceName, UrlCreator urlCreator, string confirmation = null, object htmlAttributes = null)
        {
            return htmlHelper.ToolbarButton(resourceName, urlCreator.Create(), confirmation, htmlAttributes);
        }

        public static MvcHtmlString ToolbarButtonWithImageresourceName(this HtmlHelper htmlHelper, string text, string imageresourceName, UrlCreator urlCreator, string confirmation = null, object htmlAttributes = null)
        {
            return htmlHelper.ToolbarButtonWithImageresourceName(text, imageresourceName, urlCreator.Create(), confirmation, htmlAttributes);
        }

        /// <summary>
        /// Unlike ToolbarButton, the label is literal text and the image comes from image
        /// resources, with no tooltip set.
        /// </summary>
        public static MvcHtmlString ToolbarButtonWithImageresourceName(this HtmlHelper htmlHelper, string text, string imageresourceName, string href, string confirmation = null, object htmlAttributes = null)
        {
            string imageUrl = ResourceAccessors.Image.GetImageUrl(imageresourceName, ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution);
            
            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);

            return htmlHelper.ImageLinkWithDictionary(imageUrl, HtmlUtils.HandleAccessKey(text), href, confirmation, dict, false);
        }

        /// <summary>
        /// Renders an icon followed by the resource text, with no link.
        /// </summary>
        public static MvcHtmlString ToolbarLabel(this HtmlHelper htmlHelper, string resourceName,
          object htmlAttributes = null)
        {
            string text = ResourceAccessors.Toolbar.GetText(resourceName, false);
            string toolTip = ResourceAccessors.Toolbar.GetToolTip(resourceName, false);
            if (string.IsNullOrEmpty(toolTip))
            {
                toolTip = ResourceAccessors.Toolbar.GetDescription(resourceName, false);
            }
            CymeVik.Common.Core.Applications.ImageResolution resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
            string imageUrl = ResourceAccessors.Toolbar.GetIconImagePath(resourceName,
              resolution, false);

            CymeVikRouteValueDictionary dict = new CymeVikRouteValueDictionary(htmlAttributes);
            dict.SetValue("title", toolTip);
            // The image markup and label text are joined by string concatenation and wrapped in
            // MvcHtmlString.
            string s = htmlHelper.Image(imageUrl, resolution, false, htmlAttributes) + text;
            return new MvcHtmlString(s);
        }

        /// <summary>
        /// Returns the full Referer URL when present, otherwise defaultUrl unchanged.
        /// </summary>
        static string GetPreviousPageUrl(HtmlHelper htmlHelper, string defaultUrl)
        {
            Uri referrer = htmlHelper.ViewContext.RequestContext.HttpContext.Request.UrlReferrer;
            string url = referrer == null ? defaultUrl : referrer.ToString();
            return url;
        }
    }
}
