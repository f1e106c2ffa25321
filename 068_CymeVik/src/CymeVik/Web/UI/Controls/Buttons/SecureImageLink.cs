/*
 * Image link that is shown normally only to users holding one of the given roles. DataBind refines
 * the tooltip and confirmation with the Entity name. Render checks roles either across all
 * projects or for the current project and SiteId, then renders the link enabled, disabled as a
 * label, or not at all. Assigning UrlCreator sets the target URL and, when no ResourceKey is set
 * yet, a page resource key.
 */
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Applications;
using System.Web.UI;
using CymeVik.Web.UI.Messaging;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class SecureImageLink : ImageLinkButton
    {
        // UrlCreator AND NavigateUrl
        // ResourceKey AND ResourceType
        #region Fields (1) 

        private bool _renderNoAccessAsLabel = true;
        #endregion Fields 

        #region Properties (6) 

        public string Entity { get; set; }

        public bool RenderNoAccessAsLabel
        {
            get { return _renderNoAccessAsLabel; }
            set { _renderNoAccessAsLabel = value; }
        }

        public bool HasRoleForAnyProject { get; set; }

        public int? SiteId { get; set; }

        public UserRoleEnum[] Roles { get; set; } 

        public UrlCreator UrlCreator 
        { 
            set
            {
                // Only fills the key when none exists. A ResourceKey assigned before UrlCreator is
                // kept, while one assigned after replaces the page key.
                if (string.IsNullOrEmpty(ResourceKey))
                {
                    ResourceType = ResourceType.Page;
                    ResourceKey = value.Id;
                }
                NavigateUrl = value.Create();
            }
        }
        #endregion Properties 

        #region Methods (2) 

        // Public Methods (1) 

        public override void DataBind()
        {
            base.DataBind();
            // Overwrites the tooltip chosen by the base DataBind, including one set explicitly or
            // by text truncation.
            ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey, Entity);
            if (!string.IsNullOrEmpty(Confirmation) && !string.IsNullOrEmpty(Entity))
            {
                // Entity is inserted at {0}; string.Format throws FormatException if the
                // confirmation text has other unmatched braces.
                Confirmation = string.Format(Confirmation, Entity);
            }
        }

        // Protected Methods (1) 

        protected override void Render(HtmlTextWriter writer)
        {
            bool hasRole;
            if (HasRoleForAnyProject)
            {
                hasRole = AuthorizationUtils.HasRoleForAnyProject(Roles);
            }
            else
            {
                hasRole = AuthorizationUtils.HasAnyRole(ContextManager.Current.CurrentProjectId, SiteId, Roles);
            }

            // With no role and RenderNoAccessAsLabel false, nothing is written at all.
            if (!hasRole)
            {
                if (RenderNoAccessAsLabel)
                {
                    Enabled = false;
                    base.Render(writer);
                }
            }
            else
            {
                // Forces the control enabled, overriding any earlier Enabled = false. A disabled
                // message from ImageLinkButton can still make it inert.
                Enabled = true;
                base.Render(writer);
            }
        }

        #endregion Methods 
    }
}
