/*
 * Code-behind for the shared client header. On load it data-binds and, for signed-in users who are
 * not Windows admins, shows each main menu item only when the user holds the matching permission.
 * At render time it registers a form-submit hook and applies the host BasePage's application and
 * system menu flags. The new-UI button adds a marker to the user's stored version string and
 * redirects to the new UI home.
 */
using System;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Config;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Security;
using System.Web.Mvc;
using BasePage = CymeVik.Web.UI.Core.Pages.BasePage;

namespace CymeVik.Web.Services.Areas.client.Views.Shared
{
    public class HeaderOptions
    {
        public bool EnableMyAccount { get; set; } = true;
        public bool IncludeNotificationApp { get; set; } = true;
    }

    public class Header : ViewUserControl<HeaderOptions>
    {
        protected HtmlGenericControl SystemMenu;
        protected System.Web.UI.WebControls.LinkButton NewUiButton;
        protected CymeVik.Web.UI.Controls.Buttons.LinkButton MyAccountButton;
        protected HtmlGenericControl ApplicationMenu;
        protected HtmlGenericControl HomeMenuItem;
        protected HtmlGenericControl WorkbenchMenuItem;
        protected HtmlGenericControl DataSetsMenuItem;
        protected HtmlGenericControl ProjectsMenuItem;
        protected HtmlGenericControl ReportsMenuItem;
        protected HtmlGenericControl MedicationsMenuItem;
        protected HtmlGenericControl SystemSetupMenuItem;
        protected HtmlGenericControl SystemAdministrationMenuItem;

        protected CymeVikPrincipal Principal => CymeVikPrincipal.Current;
        protected Business.Sessions.Session Session => Principal?.Session;
        protected int? CustomerId => Session?.CustomerId;
        protected int? UserId => Session?.UserId;
        /// <summary>
        /// A null model falls back to default options.
        /// </summary>
        protected HeaderOptions Options => Model ?? new HeaderOptions();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding happens first, and the menu visibility below is set afterwards.
            DataBind();
            var principal = CymeVikPrincipal.Current;
            // Comparing with == false means a null SecurityContext or null flag skips this block,
            // as does a Windows admin. Menu visibility then stays as it was before.
            if (SecurityUtils.IsAuthenticated() && principal?.Session != null && principal.SecurityContext?.WindowsAdminUser == false)
            {
                var context = principal.SecurityContext;
                var customerId = principal.Session.CustomerId;
                // Workbench also shows for users assigned to any workspace, even without the
                // DataSetManagement permission, while Data Sets requires the permission itself.
                WorkbenchMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.DataSetManagement) || principal.SecurityContext.IsUserAssignedToAnyWorkspace(principal.Session.CustomerId);
                DataSetsMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.DataSetManagement);
                ReportsMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.Reports);
                ProjectsMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.ProjectCreation, UserPermission.ProjectManagement);
                SystemSetupMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.SystemSetup);
                // This check passes a null customer id rather than the session's customer, unlike
                // the other menu checks.
                SystemAdministrationMenuItem.Visible = context.HasPermissions(null, null, null, UserPermission.SystemAdministration);
                MedicationsMenuItem.Visible = context.HasPermissions(customerId, null, null, UserPermission.MedicationManagement);
            }
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // The registered statement cancels form submission whenever stx.onSubmit() returns
            // false.
            Page.ClientScript.RegisterOnSubmitStatement(GetType(), "stx.onsubmit", "if (!stx.onSubmit()) { return false; }");
            var basePage = Page as BasePage;
            // The menu flags are read at render time, so any changes the page makes during its
            // event handling take effect. Hosts that are not a BasePage leave both menus
            // unchanged.
            if (basePage != null)
            {
                ApplicationMenu.Visible = basePage.ShowApplicationMenu;
                SystemMenu.Visible = basePage.ShowSystemMenu;
            }
            base.Render(writer);
        }

#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
        protected void NewUiButton_Click(object sender, EventArgs e)
#pragma warning restore RCS1046 // Asynchronous method name should end with 'Async'.
        {
            // Reading and updating the user share one SqlContext, which is disposed when the
            // handler leaves the using block.
            using (var context = new SqlContext(true, null))
            {
	            try
	            {
		            var user = ServiceLocator<IUserServices>.Instance.Get(CymeVikPrincipal.Current.UserId, false, context);
                    // The marker is appended to whatever the version string already holds, so each
                    // click adds another " new-ui".
                    user.AbVersion += " new-ui";
		            ServiceLocator<IUserServices>.Instance.Update(user.UserId, user, false, false, false, null, false, context);
	            }
	            catch(Exception ex)
	            {
		            // After a failure the handler returns without redirecting.
		            context.HandleException(ex);
		            return;
	            }
	            // The redirect sits outside the try, so the catch block above never intercepts it.
	            Response.Redirect(UrlUtils.Combine(Request.ApplicationPath, "ui/home"));
            }
        }
    }

    public class RazorHeader : ViewUserControl
    {
        protected Header Header;
        public bool EnableMyAccount { get; set; } = true;
#pragma warning disable RCS1163
        protected void Page_Load(object sender, EventArgs e)
#pragma warning restore RCS1163
        {
            // Data-binding evaluates the binding expressions in this control's markup.
            DataBind();
        }
    }
}
