/*
 * A link button that renders normally only when the session's authorization context grants Role
 * for the current project and SiteId. Otherwise it writes its text as plain output, or nothing at
 * all. Setting UrlCreator sets the page resource key and the URL together, or clears both when
 * given null.
 */
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using ApplicationContext=CymeVik.Common.Core.Applications.ApplicationContext;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class SecureLinkButton : LinkButton
    {
        /// <summary>
        /// Defaults to true, so a link the user may not open still shows its text.
        /// </summary>
        private bool _renderNoAccessAsLabel = true;

        public bool RenderNoAccessAsLabel
        {
            get 
            { 
                return _renderNoAccessAsLabel; 
            }
            set
            {
                _renderNoAccessAsLabel = value;
            }
        } 

        private int? SiteId { get; set; }
        public UserRoleEnum Role { private get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            SessionManager sessionManager = ContextManager.Current.SessionManager;
            if ((Role != null) &&
                (!sessionManager.AuthorizationContext.HasRole(Role, ContextManager.Current.CurrentProjectId,
                                                              SiteId)))
            {
                if (RenderNoAccessAsLabel)
                {
                    // Text is written unchanged, so subclasses such as EntityNameSecureLink
                    // HTML-encode it before assigning it.
                    writer.Write(Text);
                }
            }
            else
            {
                base.Render(writer);
            }
        }

        public UrlCreator UrlCreator
        {
            set
            {
                // A null creator clears both key and URL, so no target from an earlier assignment
                // remains.
                if (value == null)
                {
                    ResourceKey = null;
                    NavigateUrl = null;
                }
                else
                {
                    ResourceType = ResourceType.Page;
                    ResourceKey = value.Id;
                    NavigateUrl = value.Create();
                }
            }
        }
    }
}
