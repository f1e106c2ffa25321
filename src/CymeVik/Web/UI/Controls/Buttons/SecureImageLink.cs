/*
 * Draws an image link only as far as the current user's roles allow. Render checks Roles either
 * across all projects or for the current project and SiteId. A user with no matching role gets a
 * disabled link, or nothing at all when RenderNoAccessAsLabel is false. DataBind fills the tooltip
 * from the resource provider and puts Entity into the confirmation text. UrlCreator sets the
 * target address and, when no key was given, the resource key.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class SecureImageLink : ImageLinkButton
    {
        #region Properties
        /// <summary>
        /// Defaults to true, so users without access still see the link, but disabled.
        /// </summary>
        private bool _renderNoAccessAsLabel = true;

        public string Entity { get; set; }

        public bool RenderNoAccessAsLabel
        {
            get => _renderNoAccessAsLabel;

            set => _renderNoAccessAsLabel = value;
        }

        /// <summary>
        /// When true, a role in any project is enough; when false, the check uses the current
        /// project and SiteId.
        /// </summary>
        public bool HasRoleForAnyProject { get; set; }

        public int? SiteId { get; set; } = null;

        public UserRole[] Roles { get; set; }

        public virtual UrlCreator UrlCreator
        {
            set
            {
                // A ResourceKey set before this keeps priority; only the address is taken from the
                // creator then.
                if (string.IsNullOrEmpty(ResourceKey))
                {
                    ResourceType = ResourceType.Page;
                    ResourceKey = value.Id;
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "Areas.", "");
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "app.", "");
                    ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "WebForms.", "");
                }

                NavigateUrl = value.Create();
            }
        }
        #endregion Properties

        #region Construction
        #endregion Construction

        #region Methods
        public override void DataBind()
        {
            base.DataBind();

            // The tooltip is looked up after the base binding, from ResourceType, ResourceKey and
            // Entity, so the key must be in place before DataBind.
            ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey, Entity);

            // A confirmation such as "Delete {0}?" with Entity "Site" becomes "Delete Site?";
            // without an Entity the text stays as it is.
            if (!string.IsNullOrEmpty(Confirmation) && !string.IsNullOrEmpty(Entity))
            {
                Confirmation = string.Format(Confirmation, Entity);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var hasRole = false;

            if (HasRoleForAnyProject)
            {
                hasRole = AuthorizationUtils.HasRoleForAnyProject(Roles);
            }
            else
            {
                hasRole = AuthorizationUtils.HasAnyRole(ContextManager.Current.CurrentProjectId, SiteId, Roles);
            }

            if (!hasRole)
            {
                if (RenderNoAccessAsLabel)
                {
                    // Enabled is set on each render in both branches, so the outcome of the role
                    // check always overrides any earlier value.
                    Enabled = false;
                    base.Render(writer);
                }
            }
            else
            {
                Enabled = true;
                base.Render(writer);
            }
        }
        #endregion Methods
    }
}
