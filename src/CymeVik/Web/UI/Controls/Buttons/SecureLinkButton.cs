/*
 * Draws a link button only if the current user holds the first permission of the assigned Role for
 * the current customer and project. With no Role set, it always renders normally. A user without
 * that permission sees plain text in place of the link, or nothing when RenderNoAccessAsLabel is
 * false. UrlCreator sets the page key and address, or clears both when given null.
 */
using System.Linq;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class SecureLinkButton : LinkButton
	{
		#region Properties
		/// <summary>
		/// Defaults to true, so users without permission still see the text, but not a link.
		/// </summary>
		private bool _renderNoAccessAsLabel = true;

		public bool RenderNoAccessAsLabel
		{
			get => _renderNoAccessAsLabel;

			set => _renderNoAccessAsLabel = value;
		}

		/// <summary>
		/// Private, and nothing in this class assigns it, so the permission check always passes a
		/// null site.
		/// </summary>
		private int? SiteId { get; set; } = null;

		public UserRole Role
		{
			// Role can be set from markup or code but is read only inside this class.
			private get;
			set;
		}
		#endregion Properties

		#region Construction
		#endregion Construction

		#region Methods
        protected override void Render(HtmlTextWriter writer)
        {
            CymeVikPrincipal principal = CymeVikPrincipal.Current;

            var userSecurityContext = principal.SecurityContext;
            
            // Only the first permission of the role is checked, so the role needs at least one
            // permission.
            if (Role != null && !userSecurityContext.HasPermissions(principal.Session.CustomerId, ContextManager.Current.CurrentProjectId, SiteId,
                   Role.Permissions.First()))
            {
                if (RenderNoAccessAsLabel)
                {
                    // No-access output is the bare Text with no link element around it.
                    writer.Write(Text);
                }
            }
            else
            {
                base.Render(writer);
            }

        }
		#endregion Methods


		public virtual UrlCreator UrlCreator
        {
            set
            {
                // Assigning null clears both the key and the address and leaves ResourceType
                // unchanged.
                if (value == null)
                {
                    ResourceKey = null;
                    NavigateUrl = null;
                }
                else
                {
                    ResourceType = ResourceType.Page;
                    ResourceKey = value.Id;
                    // The prefixes are checked in order, so "WebForms.Admin.Users" becomes
                    // "Admin.Users".
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "Areas.", "");
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "app.", "");
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "WebForms.", "");
                    NavigateUrl = value.Create();
                }
            }
        }
    }
}
