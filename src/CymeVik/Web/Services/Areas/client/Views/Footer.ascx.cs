/*
 * Code-behind for the client-area footer. It exposes the model's options, whether the current
 * principal is fully signed in, and that user's customer name. It also exposes the first path
 * segment after the application root. RazorFooter only data-binds so that it can host the footer
 * from a Razor view.
 */
using System;
using System.Web.Mvc;
using CymeVik.Core.Caches;
using CymeVik.Web.Services.Areas.client.Views.Shared;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Areas.client.Views
{
    public class Footer : ViewUserControl<HeaderOptions>
    {
        /// <summary>
        /// A null model falls back to default options, so markup can read Options without a null
        /// check.
        /// </summary>
        protected HeaderOptions Options => Model ?? new HeaderOptions();
        /// <summary>
        /// An unauthenticated user, or a customer the cache does not return, gets an empty string.
        /// A missing session id is looked up as customer 0.
        /// </summary>
        protected string CustomerName => IsAuthenticated ? CustomerCache.GetValue(CymeVikPrincipal.Current?.Session?.CustomerId ?? 0)?.CustomerName ?? "" : "" ;
        /// <summary>
        /// Being signed in here requires both a session and a security context on the current
        /// principal.
        /// </summary>
        protected bool IsAuthenticated => CymeVikPrincipal.Current is { Session: not null } && CymeVikPrincipal.Current.SecurityContext != null;
        protected string GetAppPathSuffix()
        {
			var appPath = Request.ApplicationPath;
			// At the site root the method returns "/" rather than a segment.
			if (appPath == null || appPath == "/") return "/";
			var relativePath = Request.Url.PathAndQuery.Replace(appPath, "");
			// For example, with ApplicationPath "/cv" and PathAndQuery "/cv/app/Home", the
			// relative path is "/app/Home". The next slash is at index 4, so Substring(1, 3) gives
			// "app". The relative path needs a slash after its first segment, because otherwise
			// IndexOf returns -1 and Substring throws.
			return relativePath.Substring(1, relativePath.IndexOf("/", 1, StringComparison.Ordinal) - 1);
        }
#pragma warning disable CA1822 // Mark members as static
#pragma warning disable RCS1163 // Unused parameter.
        protected void Page_Load(object sender, EventArgs e)
#pragma warning restore RCS1163 // Unused parameter.
#pragma warning restore CA1822 // Mark members as static
        {

        }
        public bool EnableMyAccount { get; set; } = true;
        public bool IncludeAngular2App { get; set; } = true;


        protected PageLinkButton UsernameButton;
    }

    public class RazorFooter : ViewUserControl
    {
        protected Footer Footer;
        public bool EnableMyAccount { get; set; } = true;
#pragma warning disable RCS1163
        /// <summary>
        /// Page Load event for regular asp.net webform.  It calls the DataBind method to bind the data to the control on the User Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
#pragma warning restore RCS1163
        {
            // Data-binding evaluates the binding expressions in the control's markup.
            DataBind();
        }
    }
}
